// Stand-in for Google Mobile Ads: a banner that prints when shown or hidden, and a rewarded video
// that loads unless noFill is on and, shown, raises its reward, completed and closed events.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("[ads] initialized");
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            Console.WriteLine("[ads] banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("[ads] banner hidden");
        }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public static bool noFill;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdCompleted;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = !noFill;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("[ads] rewarded video shown");
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
