public class AppModel
{
    private static AppModel instance;

    // AdMob ad unit ids
    public string MyBannerID = "BANNER_AD_UNIT_ID";
    public string MyInterstitialID = "INTERSTITIAL_AD_UNIT_ID";

    // Spinner (0 - 4) that the game scene shows
    public int scenePrefsIndex;

    // Only once
    public AppModel()
    {
        // A second construction leaves the first instance in place.
        if (instance == null)
        {
            instance = this;
        }
    }

    public static AppModel Instance
    {
        get
        {
            // The constructor stores itself as the instance.
            if (instance == null)
                new AppModel();
            return instance;
        }
    }
}
