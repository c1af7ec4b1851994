/*
 * Stand-in for the AdMob plugin. LoadAd raises OnAdLoaded (OnAdFailedToLoad while NoFill is set); Show raises OnAdOpening, and a
 * full-screen ad closes after Zena2d.AdSeconds with (rewarded video) OnAdRewarded, then OnAdClosed.
 * Hide and Destroy only hide. The event-argument types are declarations.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs { }

    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    /// <summary>The events and loading every AdMob ad shares.</summary>
    public abstract class AdMobAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>The network has no ad to give, so loads fail (the host's switch; off at each start).</summary>
        public static bool NoFill;

        protected void Loaded()
        {
            if (NoFill) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no fill" });
            else OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        protected void ShowFullScreen(Action rewarded)
        {
            Debug.Log("AdMob: showing " + GetType().Name);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Engine.After(com.rhaon.aos_zena2d_sdk.Zena2d.AdSeconds, () =>
            {
                rewarded?.Invoke();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class BannerView : AdMobAd
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) { Loaded(); }
        public void Show() { Debug.Log("AdMob: banner shown"); }
        public void Hide() { Debug.Log("AdMob: banner hidden"); }
        public void Destroy() { Hide(); }
    }

    public class InterstitialAd : AdMobAd
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { Loaded(); }
        public void Show() { ShowFullScreen(null); }
        public void Destroy() { }
    }

    public class RewardBasedVideoAd : AdMobAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        internal static void ResetInstance() { Instance = new RewardBasedVideoAd(); }

        public event EventHandler<EventArgs> OnAdCompleted;
        public event EventHandler<EventArgs> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Loaded(); }
        public void Show() { ShowFullScreen(() => OnAdRewarded?.Invoke(this, EventArgs.Empty)); }
    }
}
