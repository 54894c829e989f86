using UnityEngine;
using UnityEngine.UI;

public class TestVersion : MonoBehaviour {

    public Text Input_ApplicationVersion;
    public Text Input_RemoteVersion;
    // Use this for initialization
    void Start()
    {
        // Going through float.Parse shows a version like "1.50" as 1.5. RemoteSettings.GetFloat
        // gives 0 when the key is absent.
        Input_ApplicationVersion.text = string.Empty + float.Parse(Application.version);
        Input_RemoteVersion.text = string.Empty + RemoteSettings.GetFloat("forceToUpdateVersion");
    }
}
