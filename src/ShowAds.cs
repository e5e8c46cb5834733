/*
 * Manages ads across scenes. One instance survives scene loads, initializes the Facebook SDK in
 * Awake and Google Mobile Ads with Vungle and Unity Ads mediation in Start, then preloads an
 * interstitial and a rewarded video. Interstitials are shown when the app resumes, throttled by a
 * timestamp and skipped when the stored remove-ads flag is set. ShowAd keeps a caller's UnityEvent
 * and shows a rewarded video; the reward callback invokes that event and restarts the interstitial
 * timer, and closing the video loads the next one.
 */
using Facebook.Unity;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.UnityAds;
using GoogleMobileAds.Api.Mediation.Vungle;
using UnityEngine;
using UnityEngine.Events;
public class ShowAds : MonoBehaviour
{
   
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    public bool isremoveads=false;
    private static ShowAds mInstance = null;
    /// <summary>
    /// Holds the Time.time of the last interstitial attempt or reward; a negative value turns off
    /// the interval check in ShowInterstitial.
    /// </summary>
    private float timecallshowinter; 
    /// <summary>
    /// RewardBasedVideoAd.Instance is shared, so handlers are attached only once; attaching them on
    /// every request would run each handler several times per event.
    /// </summary>
    private bool rewardBasedEventHandlersSet;
    public static ShowAds Instance
    {
        get { 
            if (mInstance == null){
                // Falls back to a scene search when the property is read before Awake has set the
                // instance.
                mInstance = FindObjectOfType<ShowAds>();
            }
            return mInstance;
        }
    }
    public void settimeshowad(float time)
    {
        timecallshowinter = time;
    }
    
    void Awake()
    {  if (mInstance && mInstance != this) { Destroy(this.gameObject);    }
        else
        {
            mInstance = this;
            // Reads 0 when the key is absent, so ads are on by default.
            isremoveads =PlayerPrefs.GetInt("RemoveAds")==1? true:false;
            DontDestroyOnLoad(gameObject);
            // Starting the timer here makes interstitials wait the full interval after launch.
            timecallshowinter = Time.time;
            // init Facebook
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(OnInitComplete, OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }
        }
     

    }
    void OnApplicationPause(bool isPaused)
    {
     
        // Check the pauseStatus to see if we are in the foreground
        // or background
        if (!isPaused)
        {

            ShowInterstitial();
            //app resume
          
           
        }

    }
    private void OnInitComplete()
    {
    }
    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity");
    }
    public void SetAdmobGoogle()
    {
        // Consent is passed to the mediation adapters before the SDK is initialized.
        Vungle.UpdateConsentStatus(GoogleMobileAds.Api.Mediation.Vungle.VungleConsent.ACCEPTED, "1.0.0");
        UnityAds.SetGDPRConsentMetaData(true);

        string appId = "YOUR_ADMOB_APP_ID";

        MobileAds.SetiOSAppPauseOnBackground(true);
        // Initialize the Mobile Ads SDK.
        MobileAds.Initialize(appId);
    
        RequestInterstitial();
        RequestRewardVideoAds();
    }
    // Start is called before the first frame update
    void Start()
    {
       
       SetAdmobGoogle();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void RequestInterstitial()
    {
        if (isremoveads)
        {
            return; 
        }
        VungleInterstitialMediationExtras extras = new VungleInterstitialMediationExtras();

        extras.SetAllPlacements(new string[] { "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT" });


            AdRequest request = new AdRequest.Builder().AddMediationExtras(extras).Build();
        // A new InterstitialAd is created for each request, and the load handler is attached to
        // that new object.
        interstitial = new InterstitialAd(GlobalVariable.interadmob);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
    public void RequestRewardVideoAds()
    {

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedEventHandlersSet = true;
            rewardBasedVideo.OnAdClosed += HandleAdCloseVideoRewarded;
            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad += HandleAdFailedToLoadVideoRewarded;
            rewardBasedVideo.OnAdLeavingApplication += HandleAdLeavingApplicationVideoRewarded;
            rewardBasedVideo.OnAdLoaded += HandleAdLoadedVideoRewarded;
            rewardBasedVideo.OnAdOpening += HandleAdOpeningVideoRewarded;
            rewardBasedVideo.OnAdStarted += HandleAdStartedVideoRewarded;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;      
        }

        VungleRewardedVideoMediationExtras extras = new VungleRewardedVideoMediationExtras();

        extras.SetAllPlacements(new string[] { "YOUR_VUNGLE_REWARDED_PLACEMENT" });


        AdRequest request = new AdRequest.Builder().AddMediationExtras(extras).Build();

        rewardBasedVideo.LoadAd( request , GlobalVariable.rewardedvideo);
    }

    void HandleAdFailedToLoadVideoRewarded(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log(e.Message +" HandleAdFailedToLoadVideoRewarded "+ sender.ToString());
    }
    void HandleAdOpeningVideoRewarded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleAdOpeningVideoRewarded");
    }
    void HandleAdStartedVideoRewarded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleAdStartedVideoRewarded");
    }
    void HandleAdLoadedVideoRewarded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleAdLoadedVideoRewarded"); 
    }
    void HandleAdLeavingApplicationVideoRewarded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleAdLeavingApplicationVideoRewarded");
    }
    /// <summary>
    /// Loads the next rewarded video as soon as one closes, so ShowAd usually finds one ready.
    /// </summary>
    void HandleAdCloseVideoRewarded(object sender, System.EventArgs e)
    {
        VungleRewardedVideoMediationExtras extras = new VungleRewardedVideoMediationExtras();
      
        extras.SetAllPlacements(new string[] { "YOUR_VUNGLE_REWARDED_PLACEMENT" });

        AdRequest request = new AdRequest.Builder().AddMediationExtras(extras).Build();

        rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
        Debug.Log("HandleAdCloseVideoRewarded");
    }
    void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward e)
    {
        Debug.Log("HandleRewardBasedVideoRewarded");
        // Resetting the timer keeps an interstitial from following a rewarded video within the
        // interval.
        timecallshowinter = Time.time;
        onSuccessEvent.Invoke();
    }
    
    private UnityEvent onSuccessEvent;

    public void ShowAd(UnityEvent onSuccessEvent)
    {
        this.onSuccessEvent = onSuccessEvent;

        // When no video is loaded, a load starts and nothing is shown; the stored event still runs
        // if a later video from this instance pays a reward.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
           
            VungleRewardedVideoMediationExtras extras = new VungleRewardedVideoMediationExtras();

            extras.SetAllPlacements(new string[] { "YOUR_VUNGLE_REWARDED_PLACEMENT" });


            AdRequest request = new AdRequest.Builder().AddMediationExtras(extras).Build();

            rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
        }
    }
    public void ShowInterstitial()
    {
        if (isremoveads)
        {
            return;
        }
        // Example with a timerad of 30: a last attempt at 100 and a call at 120 gives 20, so the
        // method returns; a call at 135 passes and moves the timestamp to 135, even if no ad turns
        // out to be loaded.
        if (timecallshowinter >= 0f && (Time.time - timecallshowinter) < GlobalVariable.timerad)
        {
            return;
        }
        else {
            timecallshowinter = Time.time;
        }
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            // Requests the next interstitial right after showing, replacing the shown object.
            RequestInterstitial();
        }
        else
        {
            print("Interstitial is not ready yet.");
            RequestInterstitial();

        }
       
        
      
    }
    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }
}
