/*
 * Shows banner, interstitial and rewarded-video ads from three sources: the client SDK built by
 * Zena2dClient.BuildClient, Google Mobile Ads and Tapjoy placements. It runs as one persistent
 * singleton component. Init wires every SDK's callbacks and starts the first loads, and the
 * handlers record which ads are ready in bool fields. Show methods try the client SDK first, then
 * Google Mobile Ads, and use Tapjoy only for rewarded video. Many callbacks only raise flags, and
 * Update consumes them each frame to pause or resume sound and time scale and to run the reward
 * action. Google load failures are queued and retried, one every 30 seconds, from Update.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;

public class AdControll : MonoBehaviour
{
    /// <summary>
    /// Google Mobile Ads objects; the handlers tell them apart by comparing the event sender
    /// against these references.
    /// </summary>
    private BannerView mBannerView;
    private InterstitialAd mInterstitialAd;
    private RewardBasedVideoAd mRewardBasedVideoAd;

    /// <summary>
    /// Set true in HandleOnAdLoaded and cleared on close or before a retry; the show paths check
    /// them before using the Google objects.
    /// </summary>
    bool b_BannerLoaded = false;
    bool b_InterstitialLoaded = false;
    bool b_RewardBasedVideoLoaded = false;

    TJPlacement mInterstitialPlacement;
    TJPlacement mRewardedVideoPlacement;

    /// <summary>
    /// Set by the Tapjoy request-success handler and cleared on failure or dismiss, before the
    /// placement is requested again.
    /// </summary>
    bool b_InterstitialPlacementLoaded = false;
    bool b_RewardedVideoPlacementLoaded = false;

    Client client;

    /// <summary>
    /// True while a client-SDK banner is on screen; it stops a second banner from being created and
    /// makes BannerHide remove that banner instead of the Google one.
    /// </summary>
    bool b_Zena2dBannerShowing = false;
    /// <summary>
    /// Set by OnReady and cleared by OnError and OnClose for the matching product code.
    /// </summary>
    bool b_Zena2dBannerLoaded = false;
    bool b_Zena2dInterstitialLoaded = false;
    bool b_Zena2dRewardBasedVideoLoaded = false;

    private string appId = "YOUR_ADMOB_APP_ID";

    private string adBannerId = "YOUR_ADMOB_BANNER_ID";

    private string adBigBannerId = "YOUR_ADMOB_BIG_BANNER_ID";

    private string adInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";

    private string adRewardBasedVideoId = "YOUR_ADMOB_REWARDED_VIDEO_ID";

    private string adZena2dBannerId = "YOUR_ZENA2D_BANNER_ID";

    private string adZena2dInterstitialId = "YOUR_ZENA2D_INTERSTITIAL_ID";
    
    private string adZena2dRewardBasedVideoId = "YOUR_ZENA2D_REWARDED_VIDEO_ID";

    /// <summary>
    /// The banner visibility the caller wants; HandleOnAdLoaded and HandleOnAdOpened read it so a
    /// Google banner that finishes loading later still ends up shown or hidden as requested.
    /// </summary>
    bool b_BannerShow;
    /// <summary>
    /// True once the Google banner has loaded and false after it closes; BannerShow and BannerHide
    /// touch mBannerView only while this is set.
    /// </summary>
    bool b_AdmobBannerShowing = false;

    /// <summary>
    /// Pause and resume requests raised from SDK callbacks; Update consumes them, so SoundManager
    /// and Time.timeScale change only inside Update.
    /// </summary>
    bool b_SoundOn = false;
    bool b_SoundOff = false;

    /// <summary>
    /// The caller's reward callback and the flag that requests it; any of the three reward
    /// callbacks can set the flag, and Update then invokes the action once.
    /// </summary>
    bool b_RewardBasedVideoAdAction;
    System.Action RewardBasedVideoAdAction;

    /// <summary>
    /// Google ad objects whose load failed, in arrival order; Update retries the first one after
    /// AdmobRetryTime passes 30 seconds.
    /// </summary>
    List<System.Object> AdmobRetrySenders = new List<System.Object>();
    float AdmobRetryTime;
    /// <summary>
    /// Public interstitial request; Update keeps checking it every frame until the client SDK or
    /// Google has an interstitial ready, then clears it.
    /// </summary>
    public bool b_Interstitial;
    private static AdControll _instance;
    /// <summary>
    /// Returns the cached instance, otherwise finds one in the scene, otherwise creates a new
    /// GameObject with this component; Awake on the new component then runs Init.
    /// </summary>
    public static AdControll I()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(AdControll)) as AdControll;
            if (!_instance)
            {
                var container = new GameObject();
                _instance = container.AddComponent<AdControll>();
            }
        }
        return _instance;
    }
    void OnDestroy()
    {
        _instance = null;
    }
    public void Awake()
    {
        // If another AdControll already exists, this newcomer destroys itself before Init, so SDK
        // callbacks are registered only once.
        AdControll[] objs = FindObjectsOfType(typeof(AdControll)) as AdControll[];
        if (objs != null && objs.Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Init();
    }
    void Init()
    {
        //Client 초기화
        client = Zena2dClient.BuildClient();
        // Callbacks are assigned before client.Init so that OnInit, which readies the banner,
        // receives the init result.
        client.callbackInit = OnInit;
        client.callbackError = OnError;
        client.callbackReady = OnReady;
        client.callbackCreate = OnCreate;
        client.callbackReward = OnReward;
        client.callbackClose = OnClose;
        client.Init();

        //Admob 초기화
        GoogleMobileAds.Api.MobileAds.Initialize(appId);
        // Both loads call client.IsReadyAd, so they must run after the client has been built
        // above.
        InterstitialLoad();
        RewardBasedVideoLoad();

        //TapJoy 초기화
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
        TJPlacement.OnVideoComplete += HandlePlacementVideoComplete;

        // All purchase requests must be responded to.
        TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
        // Reward requests are marked completed the same way as purchase requests.
        TJPlacement.OnRewardRequest += HandleOnRewardRequest;
        // These coroutines wait until Tapjoy reports a connection before they create placements.
        StartCoroutine(InterstitialPlacementLoad());
        StartCoroutine(RewardedVideoPlacementLoad());
    }
    void OnAdStart()
    {
        // Only raises the pause flag; the actual pause happens in the next Update.
        try
        {
            b_SoundOff = true;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

    }
    void OnAdEnd()
    {
        b_SoundOn = true;
    }
    public void BannerLoad()
    {
        print("BannerLoad");
        // Any existing Google banner is hidden before choosing a source, so two banners are never
        // visible together.
        if (mBannerView != null)
        {
            mBannerView.Hide();
        }
        if (b_Zena2dBannerShowing) {
            return;
        }
        // The client-SDK banner is preferred; if it is ready, the Google banner is left hidden and
        // is not rebuilt.
        if (client != null && client.IsReadyAd(Product.BANNER))
        {
            client.CreateAd(Product.BANNER);
            b_Zena2dBannerShowing = true;
            return;
        }
        else {
            // Otherwise the old Google banner is destroyed and a new bottom SmartBanner is built
            // and loaded. b_BannerShow is set so that HandleOnAdLoaded shows it once it arrives.
            if (mBannerView != null)
            {
                mBannerView.Destroy();
            }
            mBannerView = new BannerView(adBannerId, AdSize.SmartBanner, AdPosition.Bottom);
            mBannerView.OnAdLoaded += HandleOnAdLoaded;
            mBannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            mBannerView.OnAdOpening += HandleOnAdOpened;
            mBannerView.OnAdClosed += HandleOnAdClosed;
            mBannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;

            AdRequest request = new AdRequest.Builder().Build();
            mBannerView.LoadAd(request);
            b_BannerShow = true;
        }
    }
    void InterstitialLoad()
    {
        print("InterstitialLoad");

        // Prepares the client-SDK interstitial as well, so Update and InterstitialShow can prefer
        // it.
        if (!client.IsReadyAd(Product.INTERSTITIAL)) {
            client.ReadyAd(Product.INTERSTITIAL, adZena2dInterstitialId);
        }

        // Handlers are attached only when the object is created, so repeated loads do not add
        // duplicate subscriptions; HandleOnAdClosed nulls the field so the next call builds a
        // fresh object.
        if (mInterstitialAd == null)
        {
            mInterstitialAd = new InterstitialAd(adInterstitialId);
            mInterstitialAd.OnAdLoaded += HandleOnAdLoaded;
            mInterstitialAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            mInterstitialAd.OnAdOpening += HandleOnAdOpened;
            mInterstitialAd.OnAdClosed += HandleOnAdClosed;
            mInterstitialAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        }
        // Create an empty ad request.

        AdRequest request = new AdRequest.Builder().Build();
        mInterstitialAd.LoadAd(request);
    }
    void RewardBasedVideoLoad()
    {

        if (!client.IsReadyAd(Product.VIDEO)) {
            client.ReadyAd(Product.VIDEO, adZena2dRewardBasedVideoId);
        }
        // RewardBasedVideoAd.Instance is one shared object, so handlers are attached only on the
        // first call; later calls just issue another load request with the unit id.
        if (mRewardBasedVideoAd == null)
        {
            print(
            "RewardBasedVideoLoad");
            mRewardBasedVideoAd = RewardBasedVideoAd.Instance;
            mRewardBasedVideoAd.OnAdLoaded += HandleOnAdLoaded;
            mRewardBasedVideoAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            mRewardBasedVideoAd.OnAdOpening += HandleOnAdOpened;
            mRewardBasedVideoAd.OnAdClosed += HandleOnAdClosed;
            mRewardBasedVideoAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
            mRewardBasedVideoAd.OnAdCompleted += HandleOnAdCompleted;
            mRewardBasedVideoAd.OnAdRewarded += HandleOnAdRewarded;
        }

        AdRequest request = new AdRequest.Builder().Build();
        mRewardBasedVideoAd.LoadAd(request, adRewardBasedVideoId);

    }
    /// <summary>
    /// Runs, in this order: pause, resume, the reward action, the pending interstitial and the
    /// retry queue. For example, if a rewarded video closes and rewards in the same frame, sound
    /// resumes before the reward action runs.
    /// </summary>
    void Update()
    {
        if (b_SoundOff)
        {
            b_SoundOff = false;
            SoundManager.I().AllPause();
            Time.timeScale = 0;
        }
        if (b_SoundOn)
        {
            b_SoundOn = false;
            SoundManager.I().AllRePlay();
            Time.timeScale = 1;
        }
        if (b_RewardBasedVideoAdAction)
        {
            b_RewardBasedVideoAdAction = false;
            RewardBasedVideoAdAction();
        }
        if (b_Interstitial)
        {
            // Client SDK first, then a loaded Google interstitial; if neither is ready,
            // b_Interstitial stays true and is checked again next frame.
            if (client.IsReadyAd(Product.INTERSTITIAL))
            {
                client.CreateAd(Product.INTERSTITIAL);
                OnAdStart();
                b_Interstitial = false;
            }
            else if (b_InterstitialLoaded)
            {
                mInterstitialAd.Show();
                OnAdStart();
                b_Interstitial = false;
            }
        }

        if (AdmobRetrySenders.Count > 0)
        {
            AdmobRetryTime += Time.deltaTime;
            // AdmobRetryTime is reset to 0 on every new failure, so the 30 seconds restart then.
            // For failures at t=0 and t=10, the first retry comes near t=40 and the second near
            // t=70.
            if (AdmobRetryTime > 30)
            {
                AdmobRetryTime = 0;
                TryDelay(AdmobRetrySenders[0]);
                AdmobRetrySenders.Remove(AdmobRetrySenders[0]);
            }
        }
    }
    void AdmobRetry(System.Object sender)
    {
        // Dispatches by reference, so a sender that no longer matches the current mBannerView,
        // mInterstitialAd or mRewardBasedVideoAd falls through with no action.
        if (sender == mBannerView)
        {
            b_BannerLoaded = false;
            // BannerLoad may pick the client-SDK banner instead of reloading the Google one.
            BannerLoad();
        }
        else if (sender == mInterstitialAd)
        {
            b_InterstitialLoaded = false;
            InterstitialLoad();
        }
        else if (sender == mRewardBasedVideoAd)
        {
            RewardBasedVideoLoad();
        }
    }
    void TryDelay(System.Object sender)
    {
        AdmobRetry(sender);
    }
    /// <summary>
    /// Coroutine form of the retry: waits 30 seconds and then calls AdmobRetry.
    /// </summary>
    IEnumerator ReTryDelay(System.Object sender)
    {
        yield return new WaitForSeconds(30f);
        AdmobRetry(sender);
    }
    public void BannerShow()
    {
        b_BannerShow = true;
        // Shows the client-SDK banner if it is ready and not already shown; otherwise shows the
        // Google banner only if it has loaded. If neither applies, the b_BannerShow flag lets a
        // later load show it.
        if (client.IsReadyAd(Product.BANNER) && !b_Zena2dBannerShowing)
        {
            client.CreateAd(Product.BANNER);
            b_Zena2dBannerShowing = true;
        }
        else if (!b_Zena2dBannerShowing && b_AdmobBannerShowing)
        {
            mBannerView.Show();
        }

    }
    public void BannerHide()
    {
        print("Hide");
        b_BannerShow = false;
        // Only one source is hidden: the client-SDK banner if it is showing, otherwise the Google
        // banner.
        if (b_Zena2dBannerShowing)
        {
            client.RemoveBanner();
            b_Zena2dBannerShowing = false;
        }
        else if (b_AdmobBannerShowing)
        {
            print("AdmobBannerHide");
            if (mBannerView != null)
            {
                mBannerView.Hide();
            }
        }
    }
    public void InterstitialShow()
    {
        print("InterstitialShow "+ b_InterstitialLoaded + " " + b_InterstitialPlacementLoaded);
            
        // Uses only the client-SDK interstitial; the Google fallback is reached through
        // b_Interstitial in Update.
        if (client.IsReadyAd(Product.INTERSTITIAL))
        {
            client.CreateAd(Product.INTERSTITIAL);
        }
        else
        {
            print("광고 없음");
        }
    }
    public void RewardBasedVideoShow(System.Action resultAction)
    {
        // The action is stored before showing because it runs later, from Update, when a reward
        // callback sets b_RewardBasedVideoAdAction.
        RewardBasedVideoAdAction = resultAction;

        if (client.IsReadyAd(Product.VIDEO))
        {
            client.CreateAd(Product.VIDEO);
        }
        else if (b_RewardBasedVideoLoaded)
        {
            mRewardBasedVideoAd.Show();
        }
        else if (b_RewardedVideoPlacementLoaded)
        {
            mRewardedVideoPlacement.ShowContent();
        }
        else
        {
            print("광고 없음");
            // When no source is ready, activates the no-ad window and passes it with
            // "AutoCloseWin" to Util.forciblyPlay.
            UIManager.I().g_NoAdWin.SetActive(true);
            Util.forciblyPlay(UIManager.I().g_NoAdWin, "AutoCloseWin");
        }
    }
    public bool IsRewardBasedVideo() {
        // Checks the same three sources in the same order as RewardBasedVideoShow, so true means
        // that call will not fall into the no-ad branch.
        if (client.IsReadyAd(Product.VIDEO) || b_RewardBasedVideoLoaded || b_RewardedVideoPlacementLoaded)
            return true;
        else
            return false;
    }
    #region 
    //BannerView let ad view & InterstitialAd let full ad
    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        // Shared load handler for all three Google objects. A banner is shown or hidden according
        // to b_BannerShow; the other two only mark themselves loaded for the show paths.
        print("HandleAdLoaded event received " + sender);
        if (sender == mBannerView)
        {
            b_BannerLoaded = true;
            b_AdmobBannerShowing = true;
            if (b_BannerShow)
            {
                mBannerView.Show();
            }
            else
            {
                mBannerView.Hide();
            }
        }
        else if (sender == mInterstitialAd)
        {
            b_InterstitialLoaded = true;
        }
        else if (sender == mRewardBasedVideoAd)
        {
            b_RewardBasedVideoLoaded = true;
        }
    }
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(sender + " HandleFailedToReceiveAd event received with message: " + args.Message);
        // Queues the failed object for a delayed retry and restarts the 30-second timer.
        AdmobRetrySenders.Add(sender);
        AdmobRetryTime = 0;
    }
    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received " + sender);
        // A banner that opens while unwanted is hidden again; any other Google ad opening pauses
        // the game through OnAdStart.
        if (sender == mBannerView)
        {
            if (!b_BannerShow)
            {
                mBannerView.Hide();
            }
        }
        else
        {
            OnAdStart();
        }
    }
    public void HandleOnAdOpening(object sender, System.EventArgs args)
    {
        print("HandleOnAdOpening event received " + sender);
        // Same banner re-hide as HandleOnAdOpened, without pausing for other ads.
        if (sender == mBannerView)
        {
            if (!b_BannerShow)
            {
                mBannerView.Hide();
            }
        }
    }
    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received " + sender);
        if (sender == mBannerView)
        {
            // The closed banner is destroyed and BannerLoad builds a new one, or switches to the
            // client-SDK banner if it is ready.
            b_AdmobBannerShowing = false;
            mBannerView.Destroy();
            BannerLoad();
        }
        else if (sender == mInterstitialAd)
        {
            // The interstitial is destroyed and nulled so that InterstitialLoad creates a new
            // object; OnAdEnd then resumes the game.
            mInterstitialAd.Destroy();
            b_InterstitialLoaded = false;
            mInterstitialAd = null;
            InterstitialLoad();
            OnAdEnd();
        }
        else if (sender == mRewardBasedVideoAd)
        {
            // The shared rewarded-video instance is kept and only reloaded.
            b_RewardBasedVideoLoaded = false;
            RewardBasedVideoLoad();
            OnAdEnd();
        }
    }
    public void HandleOnAdCompleted(object sender, EventArgs args)
    {
        print("HandleOnAdCompleted event received " + sender);

    }
    public void HandleOnAdRewarded(object sender, EventArgs args)
    {
        print("HandleOnAdRewarded event received " + sender);
        // Sets the reward flag only; the caller's action runs on the next Update.
        if (sender == mRewardBasedVideoAd)
        {
            b_RewardBasedVideoAdAction = true;
        }
    }
    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeftApplication event received " + sender);
    }
    #endregion

    #region Tapjoy
    IEnumerator InterstitialPlacementLoad()
    {
        // Polls every frame until Tapjoy is connected. Each run creates a new placement and
        // replaces the field, so the handlers compare against the newest placement.
        while (!Tapjoy.IsConnected)
        {
            yield return 0;
        }
        print("mInterstitialPlacementLoad");
        mInterstitialPlacement = TJPlacement.CreatePlacement("Interstitial Video");
        mInterstitialPlacement.RequestContent();

    }
    IEnumerator RewardedVideoPlacementLoad()
    {
        while (!Tapjoy.IsConnected)
        {
            yield return 0;
        }
        print("mRewardedVideoPlacementLoad");
        mRewardedVideoPlacement = TJPlacement.CreatePlacement("Rewarded Video");
        mRewardedVideoPlacement.RequestContent();

    }
    // Listener functions:
    // Triggered when the placement request has succeeded.
    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementRequestSuccess" + placement.GetName());
        // Marks the matching placement as loaded by reference comparison.
        if (placement == mInterstitialPlacement)
        {
            b_InterstitialPlacementLoaded = true;
        }
        else if (placement == mRewardedVideoPlacement)
        {
            b_RewardedVideoPlacementLoaded = true;
        }
    }

    // Triggered when the placement request has failed.
    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        Debug.Log("C#: HandlePlacementRequestFailure");

        Debug.Log("C#: Request for " + placement.GetName() + " has failed because: " + error);
        // Clears the flag and restarts the load coroutine at once, which creates and requests a
        // new placement.
        if (placement == mInterstitialPlacement)
        {
            b_InterstitialPlacementLoaded = false;
            StartCoroutine(InterstitialPlacementLoad());
        }
        else if (placement == mRewardedVideoPlacement)
        {
            b_RewardedVideoPlacementLoaded = false;
            StartCoroutine(RewardedVideoPlacementLoad());
        }
    }

    // Triggered when an ad has been fetched from Tapjoy and is ready to be displayed.
    public void HandlePlacementContentReady(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentReady" + placement.GetName());
    }

    // Triggered when the ad is about to show.
    public void HandlePlacementContentShow(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentShow" + placement.GetName());
        // Pauses sound and time through the same flag path the other ad sources use.
        OnAdStart();
        
    }

    // Triggered when the video has played to its end.
    public void HandlePlacementVideoComplete(TJPlacement placement)
    {
        // Only the rewarded placement triggers the reward action.
        if (placement == mRewardedVideoPlacement)
        {
            b_RewardBasedVideoAdAction = true;
        }
    }

    // Triggered when the ad has closed.
    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentDismiss" + placement.GetName());
        // A dismissed placement is requested again and the game resumes.
        if (placement == mInterstitialPlacement)
        {
            b_InterstitialPlacementLoaded = false;
            StartCoroutine(InterstitialPlacementLoad());
            OnAdEnd();
        }
        else if (placement == mRewardedVideoPlacement)
        {
            b_RewardedVideoPlacementLoaded = false;
            StartCoroutine(RewardedVideoPlacementLoad());
            OnAdEnd();
        }


    }

    // Triggered when the user desires to make a purchase.
    private void HandleOnPurchaseRequest(
        TJPlacement placement, TJActionRequest request, string _productId)
    {
        Debug.Log("C#: HandleOnPurchaseRequest" + placement.GetName());
        Debug.Log(request.requestID);
        Debug.Log("productId " + _productId);
        // Every purchase request is completed after logging.
        request.Completed();
    }

    // Triggered when the user earns a reward.
    private void HandleOnRewardRequest(
        TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        Debug.Log("C#: HandleOnRewardRequest" + placement.GetName());
        Debug.Log(request.requestID);
        Debug.Log("itemId " + itemId + "  quantity");
        request.Completed();
    }
    #endregion



    public void OnInit(bool isInit)
    {
        Debug.Log("OnInit : " + isInit);
        // Readies the client-SDK banner after init, whatever value isInit carries.
        client.ReadyAd(Product.BANNER, adZena2dBannerId);
    }
    public void OnSuccess(string product, string action, string message)
    {
        Debug.Log("OnSuccess : " + product + " : " + action + " : " + message);
        // Pauses for every product whose name does not contain "BANNER".
        if (!product.Contains("BANNER"))
        {
            OnAdStart();
        }
    }
    public void OnError(int product, string action, string message)
    {
        Debug.Log("OnError : " + product + " : " + action + " : " + message);
        // Product arrives as an int and is compared against the Product enum values.
        if (product == (int)Product.BANNER) {
            b_Zena2dBannerLoaded = false;
        }
        else if (product == (int)Product.INTERSTITIAL) {
            b_Zena2dInterstitialLoaded = false;
        }
        else if (product == (int)Product.VIDEO) {
            b_Zena2dRewardBasedVideoLoaded = false;
        }
    }
    public void OnReward(string product, string reward, int count)
    {
        Debug.Log("OnReward : " + product + " : " + reward + " : " + count);
    }
    public void OnReady(int product, bool success, string message)
    {
        // Marks the product ready whatever the success value is.
        Debug.Log("OnReady : " + product + " : " + success + " : " + message);
        if (product == (int)Product.BANNER)
        {
            b_Zena2dBannerLoaded = true;
        }
        else if (product == (int)Product.INTERSTITIAL)
        {
            b_Zena2dInterstitialLoaded = true;
        }
        else if (product == (int)Product.VIDEO)
        {
            b_Zena2dRewardBasedVideoLoaded = true;
        }
    }
    public void OnCreate(int product, bool success, string message)
    {
        Debug.Log("OnCreate : " + product + " : " + success + " : " + message);
        // Only a successful creation of a full-screen product pauses the game; banners never pause
        // it.
        if (success)
        {
            if (product != (int)Product.BANNER)
            {
                OnAdStart();
            }
        }
    }
    public void OnReward(int product, string reward, int count)
    {
        Debug.Log("OnReward : " + product + " : " + reward + " : " + count);

        // A VIDEO reward sets the flag that makes Update run the stored reward action.
        if (product == (int)Product.VIDEO)
        {
            b_RewardBasedVideoAdAction = true;
        }
    }
    public void OnClose(int product, string medID)
    {
        Debug.Log("OnClose : " + product + " : " + medID);
        // Clears the product's flags, resumes the game for non-banner products, and then readies
        // the same product again with medID so the next ad is prepared.
        if (product == (int)Product.BANNER)
        {
            b_Zena2dBannerLoaded = false;
            b_Zena2dBannerShowing = false;
        }
        else if (product == (int)Product.INTERSTITIAL)
        {
            b_Zena2dInterstitialLoaded = false;
        }
        else if (product == (int)Product.VIDEO)
        {
            b_Zena2dRewardBasedVideoLoaded = false;
        }
        if (product != (int)Product.BANNER)
        {
            OnAdEnd();
        }
        client.ReadyAd((Product)product, medID);
    }

    public void ADSetting()
    {

        // Asks the client SDK to open its point window.
        client.CreatePointWindow();
    }
    public void OnClose(string product)
    {
        Debug.Log("OnClose : " + product);
        // String-named close: any product other than a banner resumes the game, and a closed
        // interstitial brings the banner back through BannerShow.
        if (!product.Contains("BANNER"))
        {
            OnAdEnd();
        }
        if (product.Contains("INTERSTITIAL")) {
            BannerShow();
        }

    }
}
