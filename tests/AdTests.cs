/*
 * The ads (Zena2d, AdMob, Tapjoy), Play Games sign-in and leaderboard, Tapjoy's events
 * and scene forwarding, and the ad SDK's guide screen, driven as the player does.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using TapjoyUnity;
using TapjoyUnity.Internal;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>Past a full-screen ad, which shows for Zena2d.AdSeconds (1 s).</summary>
    const float PastAd = 1.5f;

    static UIManager UI { get { return UIManager.I(); } }
    /// <summary>
    /// Reads the environment table's value for the reward, so the assertions follow the loaded data
    /// rather than a fixed amount.
    /// </summary>
    static int Reward { get { return (int)DataManager.I().mDEnvironment["rewardGoldWhenWatchAd"]; } }

    /// <summary>
    /// Marks both tutorial keys as done; the tests that play a game pass this to World.Start.
    /// </summary>
    static void Tutored() { PlayerPrefs.SetInt("tuto1", 1); PlayerPrefs.SetInt("tuto2", 1); }

    /// <summary>What the action prints (the SDK stand-ins and AdControll print what they do).</summary>
    static string Log(Action action)
    {
        // Console.Out is restored in finally, so an assertion that fails inside the action, as in
        // the reward tests, still leaves the console as it was.
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    static void WaitFor(Func<bool> done)
    {
        // At most 60 × 30 = 1800 steps of 1/30 s, about a minute of game time; the closing assert
        // turns a timeout into a failure.
        for (int i = 0; i < 60 * 30 && !done(); i++) World.Wait(1f / 30);    // a frame at a time: what shows is clicked at once
        Assert.True(done());
    }

    static void TapAMeteor()
    {
        // Up to 100 tries: it taps the first meteor below y 8 or waits 0.2 s, and stops as soon as
        // the game has earned any gold.
        for (int i = 0; i < 100 && GameManager.I().getGold == 0; i++)
        {
            var m = UnityEngine.Object.FindObjectsOfType<Meteor>().FirstOrDefault(x => x.transform.position.y < 8);
            if (m != null) World.TapWorld(m.transform.position);
            else World.Wait(0.2f);
        }
        Assert.True(GameManager.I().getGold > 0);
    }

    /// <summary>
    /// Pausing and quitting opens the result window, which the callers then click or read.
    /// </summary>
    static void QuitToResult()
    {
        World.Click("Btn_Pause");
        World.Click("g_PauseWin/BtnQuit");
    }

    static void SelectNextPlanet()
    {
        // One drag moves the selection one planet on; two drags from the start reach the planet
        // the AD-point test checks.
        World.Do("drag Btn_ScrollRect 700 500");
        World.Wait(1);
    }

    /// <summary>
    /// Joins the event's category and name with no separator. That is the PlayerPrefs key the game
    /// sets once it has sent that funnel event; Funnel(2) matches the event printed in the purchase
    /// test.
    /// </summary>
    static string Funnel(int planets) { return "Tutorial Funnel" + "행성 " + planets + "개 보유"; }

    [Fact]
    public void AtStartTheAdClientsInitAndTheBannerShowsAndTheAdSettingOpensThePointWindow()
    {
        string log = Log(() => World.Start());
        // IndexOf gives -1 when a line is missing. Because the check requires init ≥ 0 and init <
        // ready < shown, all three must be printed, and in that order.
        int init = log.IndexOf("OnInit : True"), ready = log.IndexOf("OnReady : 0 : True"), shown = log.IndexOf("OnCreate : 0 : True");
        Assert.True(init >= 0 && init < ready && ready < shown, log);
        Assert.Contains("HandleAdLoaded event received GoogleMobileAds.Api.InterstitialAd", log);
        Assert.Contains("HandleAdLoaded event received GoogleMobileAds.Api.RewardBasedVideoAd", log);
        Assert.Contains("C#: HandlePlacementRequestSuccessRewarded Video", log);
        Assert.Contains("C#: HandlePlacementRequestSuccessInterstitial Video", log);
        Assert.True(Tapjoy.IsConnected);
        Assert.True(AdControll.I().IsRewardBasedVideo());

        World.PastIntro();
        World.Click("BtnOption");
        Assert.True(UI.mOption.gameObject.activeInHierarchy);
        Assert.Contains("Zena2d: point window shown", Log(() => World.Click("mOption/BtnADSetting")));

        AdControll.I().BannerHide();
        // The hide, load, hide, show steps check that a load after Zena2d's banner is taken prints
        // AdMob's banner when shown again.
        AdControll.I().BannerLoad();    // Zena2d's banner is taken: AdMob's
        AdControll.I().BannerHide();
        Assert.Contains("AdMob: banner shown", Log(() => AdControll.I().BannerShow()));
    }

    [Fact]
    public void WatchingAnAdForGoldFromTheTopBarOrLackGoldGivesTheRewardSavedAndShown()
    {
        World.Start();
        World.PastIntro();
        World.Click("BtnRecharge");
        Assert.True(UI.mGetGoldAD.gameObject.activeInHierarchy);
        // N0 adds group separators and no decimals, e.g. 1000 → "1,000".
        Assert.Equal(Reward.ToString("N0"), UI.mGetGoldAD.t_GetPrice.text);
        World.Click("mGetGoldAD/BtnViewAD");
        World.Wait(PastAd);
        // Gold starts at zero, so after one ad the balance, the saved key and the top bar all
        // equal one reward.
        Assert.Equal(Reward, UserData.I().gold);
        Assert.Equal(Reward, PlayerPrefs.GetInt("gold"));
        Assert.Equal(Reward.ToString("N0"), UI.mMainTopPanel.t_GoldValue.text);
        Assert.False(UI.mGetGoldAD.gameObject.activeInHierarchy);

        World.Click("g_MainHome/BtnStart");
        World.Click("mReadyWin/BtnBuySkill");
        Assert.True(UI.mLackGold.gameObject.activeInHierarchy);
        Assert.Equal(Reward.ToString("N0"), UI.mLackGold.t_GetPrice.text);
        World.Click("mLackGold/BtnViewAD");
        World.Wait(PastAd);
        // The second ad adds on top of the first, so the saved gold becomes twice the reward, and
        // the lack window closes back to the ready window.
        Assert.Equal(2 * Reward, PlayerPrefs.GetInt("gold"));
        Assert.Equal((2 * Reward).ToString("N0"), UI.mMainTopPanel.t_GoldValue.text);
        Assert.False(UI.mLackGold.gameObject.activeInHierarchy);
        Assert.True(UI.mReadyWin.gameObject.activeInHierarchy);
    }

    [Fact]
    public void WatchingAnAdForADPointsFromTheSelectScreenOrLackADPointGivesOnePointEach()
    {
        World.Start();
        World.PastIntro();
        World.Click("BtnSel");
        var select = UI.g_MainSelect.GetComponent<SelectPanel>();
        World.Click("BtnRechargeADNum");
        Assert.True(UI.mGetADPointADWin.gameObject.activeInHierarchy);
        World.Click("mGetADPointADWin/BtnYes");
        World.Wait(PastAd);
        // Points start at zero here; one watched ad gives exactly one, saved and shown on the
        // select screen.
        Assert.Equal(1, PlayerPrefs.GetInt("ADPoint"));
        Assert.Equal("1", select.t_ADNum.text);

        SelectNextPlanet();
        SelectNextPlanet();
        // The third planet needs more than the single point held, so BtnBuyAd opens the lack
        // window instead of buying.
        Assert.True(DataManager.I().mDPlanetInfo[3].needAdCount > 1);
        World.Click("BtnBuyAd");
        Assert.True(UI.mLackADPoint.gameObject.activeInHierarchy);
        World.Click("mLackADPoint/BtnViewAD");
        World.Wait(PastAd);
        Assert.Equal(2, PlayerPrefs.GetInt("ADPoint"));
        Assert.Equal("2", select.t_ADNum.text);
        Assert.False(UI.mLackADPoint.gameObject.activeInHierarchy);
    }

    [Fact]
    public void YesAtGameOverPlaysAnAdAndGoesOnWithOneHeartOncePerGame()
    {
        World.Start(Tutored);
        World.PastIntro();
        World.StartGame();
        // With no taps the game runs until the hearts run out and the continue offer appears.
        WaitFor(() => UI.g_GameOverWin.activeSelf);
        World.Click("g_GameOverWin/BtnYes");
        World.Wait(PastAd);
        Assert.False(UI.g_GameOverWin.activeInHierarchy);
        Assert.Equal(GameManager.STATE._PLAY, GameManager.I().mSTATE);
        // Continuing restores exactly one heart: the first heart's fill child is on and the
        // second's is off.
        Assert.Equal(1, GameManager.I().nowHeart);
        Assert.True(UI.g_Heart[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.False(UI.g_Heart[1].transform.GetChild(0).gameObject.activeSelf);
        string notice = DataManager.I().mDStringTable["STR_Notice_ContinuousPlay"];
        Assert.Contains(UI.mInGameMsg.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == notice);

        // Later in the same game the run ends in the result window, not a second offer, so the
        // continue is given once per game.
        WaitFor(() => UI.g_ResultWin.activeSelf || UI.g_GameOverWin.activeSelf);
        Assert.True(UI.g_ResultWin.activeSelf);
        Assert.False(UI.g_GameOverWin.activeSelf);
    }

    [Fact]
    public void StartWithAJumpLevelOpensTheAdReadyWindowAndItsAdStartsAtThatLevelWithItsPoints()
    {
        World.Start(() => { Tutored(); PlayerPrefs.SetInt("maxWave", 12); });
        World.PastIntro();
        World.Click("g_MainHome/BtnStart");
        Assert.True(UI.mReadyADWin.gameObject.activeInHierarchy);
        Assert.False(UI.mReadyWin.gameObject.activeSelf);
        // maxWave 12 gives a jump to wave 2 with 2000 points. Afterwards nowWaveIndex is 3, yet
        // the label reads "Wave 2", so the index and the shown number differ.
        Assert.Equal(Util.StringTable("STR_JumpPlay_WaveAndPoint", 2, 2000), UI.mReadyADWin.t_ADText2.text);

        World.Click("mReadyADWin/BtnADStart");
        Assert.False(UI.mReadyADWin.gameObject.activeSelf);
        World.Wait(PastAd);
        Assert.True(UI.g_PlayPanel.activeSelf);
        Assert.Equal(3, GameManager.I().nowWaveIndex);
        Assert.Equal("Wave 2", UI.t_Wave.text);
        Assert.Equal(2000, GameManager.I().score);
        Assert.Equal("2,000", UI.t_Point.text);
    }

    [Fact]
    public void TheSpeechBubbleAsksThenAfterAnAdAGameStartsWith10000Points()
    {
        World.Start(Tutored);
        World.PastIntro();
        World.Click("BtnSpeechBubble");
        Assert.True(UI.mScoreStartWin.gameObject.activeInHierarchy);
        World.Click("mScoreStartWin/BtnYes");
        // The game only starts once the ad has finished; until then the play panel stays off.
        Assert.False(UI.g_PlayPanel.activeSelf);
        World.Wait(PastAd);
        Assert.True(UI.g_PlayPanel.activeSelf);
        Assert.False(UI.g_Main.activeSelf);
        Assert.Equal(0, GameManager.I().nowWaveIndex);
        Assert.Equal("10,000", UI.t_Point.text);
    }

    [Fact]
    public void TheResultWindowsAdAddsTwiceTheGamesGoldAndShowsThreeTimesIt()
    {
        World.Start(Tutored);
        World.PastIntro();
        World.StartGame();
        TapAMeteor();
        QuitToResult();
        int gold = GameManager.I().getGold;
        var result = UI.g_ResultWin.GetComponent<ResultWin>();
        Assert.Equal(gold.ToString("N0"), result.t_TotalGold.text);

        World.Click("g_ResultWin/BtnAD");
        World.Wait(PastAd);
        Assert.Equal(2 * gold, PlayerPrefs.GetInt("gold"));
        // Worked case: a game with 40 gold saves 80 when the ad ends and shows 120. Exit then
        // saves the game's own 40 as well, giving 120, so the ad's doubled bonus is saved at once
        // and the base gold only at exit.
        Assert.Equal((3 * gold).ToString("N0"), result.t_TotalGold.text);
        Assert.False(result.BtnAD.gameObject.activeSelf);
        Assert.True(result.g_BtnAD_Get.activeSelf);
        World.Click("g_ResultWin/BtnExit");
        Assert.Equal(3 * gold, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void TheSecondExitShowsAnInterstitialDuringWhichSoundsPauseAndTimeStops()
    {
        World.Start(Tutored);
        World.PastIntro();
        World.StartGame();
        QuitToResult();
        // "ad 1" is Zena2d's interstitial, as the guide test shows. The first exit shows none and
        // the second does.
        Assert.DoesNotContain("Zena2d: showing ad 1", Log(() => World.Click("g_ResultWin/BtnExit")));
        World.StartGame();
        QuitToResult();
        Assert.Contains("Zena2d: showing ad 1", Log(() => World.Click("g_ResultWin/BtnExit")));

        var sources = SoundManager.I().GetComponentsInChildren<AudioSource>();
        var bgm = SoundManager.I().soundDic[SoundManager.Sound._BGM_main];
        // While the interstitial is up, time is stopped and every source is silent; afterwards
        // time runs again and the main BGM resumes.
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain(sources, s => s.isPlaying);
        foreach (var s in sources) SoundManager.I().Play(SoundManager.Sound._ui_basic);   // clicks take no paused source
        World.Wait(PastAd);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains(sources, s => s.isPlaying && s.clip == bgm);
    }

    [Fact]
    public void RankingReportsTheBestScoreToTheGameLeaderboardAndShowsItAsTheStartDoes()
    {
        string board = GPGSIds.leaderboard_best_score;
        string reported = "Play Games: score 4321 reported to " + board;
        // The saved best score is reported during start, before any button is pressed, and the
        // user ends up signed in.
        Assert.Contains(reported, Log(() => World.Start(() => PlayerPrefs.SetInt("bestScore", 4321))));
        Assert.True(Social.localUser.authenticated);

        World.PastIntro();
        string log = Log(() => World.Click("BtnRanking"));
        // Opening the ranking reports the score again, as start does, then opens that leaderboard.
        Assert.Contains(reported, log);
        Assert.Contains("Play Games: leaderboard " + board + ",", log);
        Assert.True(PlayGamesPlatform.Instance.BestScore(board) >= 4321);
    }

    [Fact]
    public void BuyingAPlanetSendsTheFunnelEventForThatPlanetCount()
    {
        World.Start(() => PlayerPrefs.SetInt("gold", 500)); // planet 2 costs 500 gold
        World.PastIntro();
        World.Click("BtnSel");
        SelectNextPlanet();
        string log = Log(() => World.Click("BtnBuyGold"));
        Assert.Contains("Tapjoy: event Tutorial Funnel / 행성 2개 보유", log);
        Assert.Equal(1, PlayerPrefs.GetInt(Funnel(2)));
    }

    [Fact]
    public void TapjoyIsToldOfTheSceneUnloadLoadAndChangeOnTheLanguageReload()
    {
        World.Start();
        World.PastIntro();
        World.Click("BtnOption");
        World.Click("Img_kor");
        World.Click("BtnChangeLan_Yes");
        string log = Log(() => World.Wait(0.5f));
        // If "loaded" were missing its index would be -1, and unloaded < loaded would fail, so
        // both lines must appear, unload first.
        int unloaded = log.IndexOf("Tapjoy: scene unloaded main"), loaded = log.IndexOf("Tapjoy: scene loaded main");
        Assert.True(unloaded >= 0 && unloaded < loaded, log);
        Assert.Contains("Tapjoy: active scene changed to main", log);
        // After the reload, the delegates handed to UnityDependency see one scene, named main, and
        // Korean is now the language.
        Assert.Equal(1, UnityDependency.sceneCount());
        Assert.Equal("main", UnityDependency.GetActiveScene().name);
        Assert.Equal(DataManager.LANGUAGE._KOR, DataManager.I().mLANGUAGE);
    }

    [Fact]
    public void TheGuideScreenShowsEachCallbackAndCreatesOnlyReadyAdsWhichCloseReadyAgain()
    {
        // Starts the ad SDK's guide screen instead of the game; its text shows the latest
        // callback.
        World.Start(null, "guide");
        var text = UnityEngine.Object.FindObjectOfType<GuideMain>().text;
        Assert.Equal("OnInit : True", text.text);

        World.Click("CreateBanner"); // uses up a banner an earlier start may have readied
        string before = text.text;
        // Creating without a ready ad shows nothing and leaves the callback text unchanged.
        Assert.DoesNotContain("Zena2d: showing", Log(() => World.Click("CreateBanner")));
        Assert.Equal(before, text.text);
        World.Click("ReadyBanner");
        Assert.Equal("OnReady : 0 : True : ready YOUR_BANNER_AD_ID", text.text);
        World.Click("CreateBanner");
        Assert.Equal("OnCreate : 0 : True : created YOUR_BANNER_AD_ID", text.text);
        Assert.Contains("Zena2d: banner removed", Log(() => World.Click("RemoveBanner")));
        Assert.Contains("Zena2d: point window shown", Log(() => World.Click("CreatePoint")));

        World.Click("ReadyInterstitial");
        Assert.Equal("OnReady : 1 : True : ready YOUR_INTERSTITIAL_AD_ID", text.text);
        World.Click("CreateInterstitial");
        Assert.Equal("OnCreate : 1 : True : created YOUR_INTERSTITIAL_AD_ID", text.text);
        // The ad is used up by the first create, so a second create shows nothing. Closing it then
        // readies the interstitial again, as the following assertions check.
        Assert.DoesNotContain("Zena2d: showing", Log(() => World.Click("CreateInterstitial")));
        Assert.Contains("OnClose : 1 : YOUR_INTERSTITIAL_AD_ID", Log(() => World.Wait(PastAd)));
        Assert.Equal("OnReady : 1 : True : ready YOUR_INTERSTITIAL_AD_ID", text.text);

        World.Click("ReadyVideo");
        World.Click("CreateVideo");
        string log = Log(() => World.Wait(PastAd));
        // The video gives a reward of 1 point before it closes. Closing readies it again, which is
        // why CreateVideo then succeeds without another ReadyVideo.
        Assert.Contains("OnReward : 2 : point : 1", log);
        Assert.Contains("OnClose : 2 : YOUR_VIDEO_AD_ID", log);
        World.Click("CreateVideo");
        Assert.Equal("OnCreate : 2 : True : created YOUR_VIDEO_AD_ID", text.text);
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void ARewardComesFromZena2dElseAdMobAndRunsOnceAfterEachWatchedAd()
    {
        World.Start();
        World.PastIntro();
        int runs = 0;
        string log = Log(() =>
        {
            AdControll.I().RewardBasedVideoShow(() => runs++);
            World.Wait(0.5f);
            // Half a second into a one-second ad, the reward has not run yet; it runs only when
            // the ad ends.
            Assert.Equal(0, runs);
            AdControll.I().RewardBasedVideoShow(() => runs++); // Zena2d's video is taken: AdMob's
            World.Wait(PastAd);
        });
        Assert.Contains("Zena2d: showing ad 2", log);
        Assert.Contains("AdMob: showing RewardBasedVideoAd", log);
        Assert.Equal(2, runs);
        World.Wait(2);
        // Two more seconds change nothing, so each callback ran exactly once and neither show fell
        // through to the no-ad window.
        Assert.Equal(2, runs);
        Assert.False(UI.g_NoAdWin.activeInHierarchy);
    }

    [Fact]
    public void WithoutAdMobsVideoTheRewardComesFromTapjoyAndWithoutEitherTheNoAdWindowShows()
    {
        // AdMob is set to give no ads from the start, so the second request falls through to
        // Tapjoy.
        World.Start(() => GoogleMobileAds.Api.AdMobAd.NoFill = true);
        World.PastIntro();
        int runs = 0;
        string log = Log(() =>
        {
            AdControll.I().RewardBasedVideoShow(() => runs++);
            World.Wait(0.25f);
            AdControll.I().RewardBasedVideoShow(() => runs++); // Zena2d's video is taken, AdMob has none: Tapjoy's
            // Set while Tapjoy's video is already showing, so only the requests that follow it
            // fail.
            TJPlacement.NoFill = true;
            World.Wait(0.5f);
            Assert.Equal(0, runs);  // not before the videos end
            World.Wait(PastAd);
        });
        Assert.Contains("Tapjoy: showing Rewarded Video", log);
        Assert.Equal(2, runs);
        AdControll.I().RewardBasedVideoShow(() => runs++);
        Assert.False(UI.g_NoAdWin.activeSelf);
        // The third show is still served, but the fourth finds no network ready and opens the
        // no-ad window. Its callback never runs, so the count reaches only 3.
        AdControll.I().RewardBasedVideoShow(() => runs++); // none is ready
        Assert.True(UI.g_NoAdWin.activeSelf);
        World.Wait(PastAd);
        Assert.Equal(3, runs);
    }

    [Fact]
    public void EverySecondExitOrRestartOfOneSceneShowsAnInterstitial()
    {
        World.Start(Tutored);
        World.PastIntro();
        World.StartGame();
        var shown = new System.Collections.Generic.List<bool>();
        // Restarts and exits count together within one game scene: the expected false, true,
        // false, true pattern means every second one shows the interstitial, whichever button is
        // used.
        foreach (var button in new[] { "BtnRestart", "BtnRestart", "BtnExit", "BtnExit" })
        {
            // After an exit the main screen is up, so a new game is started only when the play
            // panel is off.
            if (!UI.g_PlayPanel.activeSelf) World.StartGame();
            QuitToResult();
            shown.Add(Log(() => World.Click("g_ResultWin/" + button)).Contains("Zena2d: showing ad 1"));
            World.Wait(PastAd);
        }
        Assert.Equal(new[] { false, true, false, true }, shown);
    }

    [Fact]
    public void TheContinueIsOfferedAgainInTheNextGameAfterNoOrAfterRestart()
    {
        World.Start(Tutored);
        World.PastIntro();
        World.StartGame();
        WaitFor(() => UI.g_GameOverWin.activeSelf);
        World.Click("g_GameOverWin/BtnNo");
        Assert.True(UI.g_ResultWin.activeSelf);
        World.Click("g_ResultWin/BtnRestart");
        WaitFor(() => UI.g_GameOverWin.activeSelf || UI.g_ResultWin.activeSelf);
        // Declining and then restarting offers the continue again in the new game.
        Assert.True(UI.g_GameOverWin.activeSelf);
    }

    [Fact]
    public void TheFunnelEventOfAPlanetCountIsSentOncePerDeviceWhicheverWayThePlanetIsBought()
    {
        World.Start(() =>
        {
            // Funnel(2) is already marked, so buying planet 2 sends no event. Planet 3, bought
            // with the 3 AD points, still sends its own.
            PlayerPrefs.SetInt("gold", 500);   // planet 2's price
            PlayerPrefs.SetInt("ADPoint", 3);  // planet 3's
            PlayerPrefs.SetInt(Funnel(2), 1);
        });
        World.PastIntro();
        World.Click("BtnSel");
        SelectNextPlanet();
        Assert.DoesNotContain("Tapjoy: event", Log(() => World.Click("BtnBuyGold")));
        Assert.Equal(2, PlayerPrefs.GetInt("PlanetCount"));

        SelectNextPlanet();
        Assert.Contains("Tapjoy: event Tutorial Funnel / 행성 3개 보유", Log(() => World.Click("BtnBuyAd")));
        Assert.Equal(1, PlayerPrefs.GetInt(Funnel(3)));
    }
}
