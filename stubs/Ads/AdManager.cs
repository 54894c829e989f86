// Stand-in for the game's ad services (not real ad networks): AdManager with its in-game banner/interstitial manager, recording what was shown.
namespace CriticalStrike
{
    public class AdManager
    {
        static AdManager instance;
        public static AdManager Instance { get { if (instance == null) instance = new AdManager(); return instance; } }

        public InGameAdManager inGameAdManager = new InGameAdManager();
    }

    public class InGameAdManager
    {
        public bool bannerVisible;
        public bool interstitialLoaded = true;
        public int shownInterstitials;

        public void SetBannerVisibility(bool visible) { bannerVisible = visible; }

        public bool IsInterstitialLoaded(int index) { return interstitialLoaded; }

        public void ShowInterstitital(int index) { if (interstitialLoaded) shownInterstitials++; }
    }
}
