using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class TestVersion : MonoBehaviour {

    public Text Input_ApplicationVersion;
    public Text Input_RemoteVersion;
    // Use this for initialization
    void Start()
    {
        // Going through float.Parse shows a version like "1.50" as 1.5; one that is not a number,
        // such as "1.2.3", is shown as it is. RemoteSettings.GetFloat gives 0 when the key is absent.
        float version;
        Input_ApplicationVersion.text = float.TryParse(Application.version, NumberStyles.Float, CultureInfo.InvariantCulture, out version) ? string.Empty + version : Application.version;
        Input_RemoteVersion.text = string.Empty + RemoteSettings.GetFloat("forceToUpdateVersion");
    }
}
