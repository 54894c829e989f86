// Stand-in for the UniRate rating plug-in (not the real plug-in): a scene singleton that opens the store page.
using UnityEngine;

public class UniRate : MonoBehaviour
{
    public static UniRate Instance { get; private set; }

    public string appBundleID = "APP_ID_PLACEHOLDER";

    void Awake() { Instance = this; }

    void OnDestroy() { if (Instance == this) Instance = null; }

    // The network is always available here, so the store page is opened at once.
    public void RateIfNetworkAvailable()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + appBundleID);
    }
}
