// Stand-in for the Google Mobile Ads SDK and its Vungle and Unity Ads mediation (an ad service, not
// rebuilt here), written from this project's calls: every load succeeds one frame after it is asked
// for, nothing is shown but a line in the log, and a shown rewarded video raises opening, started,
// rewarded and closed in turn.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddMediationExtras(Mediation.MediationExtras extras) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause) { }
        public static void Initialize(string appId) => Debug.Log("[ads] initialized " + appId);
    }

    /// <summary>What both ad kinds share here: a load that succeeds a frame later and a show that uses it.</summary>
    public abstract class Ad
    {
        bool loaded;
        protected string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;

        protected void Load() => Engine.tickers.Add(() =>
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
            return false;
        });

        public bool IsLoaded() => loaded;

        protected bool UseLoaded(string kind)
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("[ads] " + kind + " shown: " + adUnitId);
            return true;
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => Load();
        public void Show() => UseLoaded("interstitial");
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        static RewardBasedVideoAd() { Engine.Resetting += () => instance = null; }

#pragma warning disable CS0067 // loads never fail and no ad leaves the app here
        public event EventHandler<EventArgs> OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load();
        }

        public void Show()
        {
            if (!UseLoaded("rewarded video")) return;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
        public void SetAllPlacements(string[] placements) { }
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public enum VungleConsent { ACCEPTED, DENIED }
    public class VungleInterstitialMediationExtras : MediationExtras { }
    public class VungleRewardedVideoMediationExtras : MediationExtras { }

    public static class Vungle
    {
        public static void UpdateConsentStatus(VungleConsent consent, string version) { }
    }
}

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public static class UnityAds
    {
        public static void SetGDPRConsentMetaData(bool consent) { }
    }
}
