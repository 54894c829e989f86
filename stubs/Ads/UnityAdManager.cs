// Stand-in for the Unity Ads wrapper (not the real ad network): readiness fields set by the host, counters of what was shown.
public class UnityAdManager
{
    static UnityAdManager instance;
    public static UnityAdManager Instance { get { if (instance == null) instance = new UnityAdManager(); return instance; } }

    public bool rewardedReady = true;
    public bool interstitialReady = true;
    public int shownRewarded;
    public int shownInterstitials;

    public bool IsUnityRewardedReady() { return rewardedReady; }

    public void UnityAds_ShowRewarded() { if (rewardedReady) shownRewarded++; }

    public bool IsUnityInterstitialReady() { return interstitialReady; }

    public void UnityAds_ShowInterstitial() { if (interstitialReady) shownInterstitials++; }
}
