/*
 * Wraps AdMob banner and interstitial ads plus Unity Ads rewarded video behind one lazily created
 * shared instance. The constructor stores the first instance, requests a banner at the given
 * position and an interstitial, and routes shop clicks into the rewarded flow. Each time an
 * interstitial is closed it is destroyed and a new one is requested, so one is loading or ready
 * for the next show. For a rewarded ad, the clicked shop object waits in senderGO until the result
 * callback unlocks it on a finished view.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class ADSComponent
{
    /// <summary>
    /// Set only by the first constructor call; later constructions leave it unchanged.
    /// </summary>
    private static ADSComponent instance;

    //IMGUI Banner
    public AdPosition bannerPos;

    // Google Banners
    private BannerView bannerView;

    //Admob Interstitials
    private InterstitialAd interstitial;

    // Unity Ads
    private GameObject senderGO;

    // Only once
    public ADSComponent(AdPosition pos)
    {
        // A second construction still requests its own ads and subscribes its own shop handler,
        // while Instance keeps returning the first object.
        if (instance == null)
        {
            instance = this;
        }

        bannerPos = pos;

        RequestBanner();

        RequestInterstitial();

        //Subscribing to event
        ShopMinion.OnClicked += HandleShopYesPressed;
    }

    public static ADSComponent Instance
    {
        get
        {
            // The constructor assigns instance itself, so the new object need not be kept here;
            // this fallback places the banner at the top.
            if (instance == null)
                new ADSComponent(AdPosition.Top);
            return instance;
        }
    }

    // Shop Subscribers Section
    private void HandleShopYesPressed(GameObject go)
    {
        ShowRewardedAd(go);
    }

    private void ShowBanner(bool show)
    {
        if (show)
            bannerView.Show();
        else
            bannerView.Hide();
    }

    public void PressForInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ChangeBannerPosition(AdPosition newPosition)
    {
        // The position is passed only to the BannerView constructor in RequestBanner, so changing
        // it means destroying the current view and then building and loading a new one.
        bannerView.Destroy();
        bannerPos = newPosition;
        RequestBanner();
    }

    public void HideBanner()
    {
        this.bannerView.Hide();
    }

    public void ShowBanner()
    {
        this.bannerView.Show();
    }

    // Requests
    private void RequestBanner()
    {
        // Ad unit IDs are read from AppModel.Instance, so AppModel must exist before the first
        // request.
        string adUnitId = AppModel.Instance.MyBannerID ;

        // Create a smart banner at the chosen position.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, bannerPos);

        bannerView.OnAdLoaded += HandleOnBannerLoaded;
        bannerView.OnAdFailedToLoad += HandleOnBannerFailedToLoad;

        // Create an ad request.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("TEST_DEVICE_ID_1") // Redmi 3S
            .AddTestDevice("TEST_DEVICE_ID_2") // Galaxy Tab
            .AddTestDevice("TEST_DEVICE_ID_3") // Galaxy S6 Edge
            .Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Runs from the constructor and again from HandleInterstitialClosed, each time replacing the
    /// field with a new ad object.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = AppModel.Instance.MyInterstitialID;

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += HandleInterstitialLoaded;

        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;

        // Called when the ad is closed.
        this.interstitial.OnAdClosed += HandleInterstitialClosed;

        // Create an ad request.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("TEST_DEVICE_ID_1") // Redmi 3S
            .AddTestDevice("TEST_DEVICE_ID_2") // Galaxy Tab S
            .AddTestDevice("TEST_DEVICE_ID_3") // Galaxy S6 Edge
            .Build();

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    // Admob Listeners
    public void HandleOnBannerLoaded(object sender, EventArgs args)
    {
        Debug.Log("Banner request has successfully loaded");
    }

    public void HandleOnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Banner Failed to load: " + args.Message);
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("Interstitial is loaded successfully");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Interstitial Failed to load: " + args.Message);
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("Interstitial is closed. It will be destroyed right now");

        // Destroy-then-request keeps a fresh interstitial loading; PressForInterstitial shows only
        // when IsLoaded is true, so a press during reload does nothing.
        this.interstitial.Destroy();

        RequestInterstitial();
    }

    // Unity_Ads
    public void ShowRewardedAd(GameObject sender)
    {
        // Stored before the readiness check, so when no ad is ready it holds this object until the
        // next call overwrites it.
        senderGO = sender;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view unlocks content; skipped or failed views just log.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                DoUnlockContent(senderGO);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void DoUnlockContent(GameObject contentGO)
    {
        Debug.Log(contentGO.name + " is unlocked");

        // The object must carry a ShopMinion; ShopComponent adds one to each locked item.
        contentGO.GetComponent<ShopMinion>().UnlockContent();
    }
}
