// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), an ad service: no network. Ads load at once,
// showing one writes a line to standard output, and a rewarded video shown counts as watched.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("Ads initialised " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new();
        }
    }

    public class Reward : EventArgs { }

    public abstract class Ad
    {
        protected readonly string id;
        protected bool loaded;
        protected Ad(string adUnitId) => id = adUnitId;
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
        public void Show() => Console.WriteLine("Ads interstitial shown " + id);
        public void Destroy() => loaded = false;
    }

    public class RewardedAd : Ad
    {
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;
        public RewardedAd(string adUnitId) : base(adUnitId) { }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("Ads rewarded video shown " + id);
            OnUserEarnedReward?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
