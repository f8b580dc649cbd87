// Stand-in for Google Mobile Ads (AdMob), an ad service: every request fills, and shown ads are printed.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        string adUnitId;
        AdPosition position;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        // A loaded banner shows
        public void LoadAd(AdRequest request)
        {
            // The request is ignored and the load succeeds at once, raising OnAdLoaded
            // synchronously; the real SDK loads over the network and can fail.
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
            Show();
        }

        public void Show() => Console.WriteLine($"Banner {adUnitId} at {position}: shown");
        public void Hide() => Console.WriteLine($"Banner {adUnitId} at {position}: hidden");
        /// <summary>
        /// This does nothing, unlike the real BannerView.Destroy, which removes the banner.
        /// </summary>
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        // The user closes it right after
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine($"Interstitial {adUnitId} shows");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }
}
