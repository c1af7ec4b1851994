/*
 * Start the app, play a game to its result. Each test drives the scene with the player's
 * commands and reads what the game shows and saves.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = DAbilityInfo.TYPE;

public class PlayTests
{
    static GameManager GM { get { return GameManager.I(); } }
    static UIManager UI { get { return UIManager.I(); } }
    static DataManager D { get { return DataManager.I(); } }

    /// <summary>A game on `planet` (owned), tutorials done unless `tutorial`.</summary>
    static void Play(int planet = 1, bool tutorial = false, Action prefs = null)
    {
        World.Start(() =>
        {
            // A value of 1 in "tuto1" and "tuto2" marks both tutorials as done.
            if (!tutorial) { PlayerPrefs.SetInt("tuto1", 1); PlayerPrefs.SetInt("tuto2", 1); }
            // Owns only the given planet and makes it current.
            PlayerPrefs.SetInt("PlanetCount", 1);
            PlayerPrefs.SetInt("getPlanet0", planet);
            PlayerPrefs.SetInt("nowPlanet", planet);
            // Runs after the defaults, so a test's own setup can overwrite any of them.
            prefs?.Invoke();
        });
        World.PastIntro();
        World.StartGame();
    }

    /// <summary>
    /// Unity's FindObjectsOfType returns only active objects, so broken meteors, which are
    /// deactivated, drop out of the result.
    /// </summary>
    static Meteor[] Meteors() { return UnityEngine.Object.FindObjectsOfType<Meteor>(); }

    /// <summary>Runs frames until a meteor is born and returns it: no other is born for a second.</summary>
    static Meteor Fresh()
    {
        // Gives up after 150 frames at 1/30 second each, which is five seconds of play.
        for (int i = 0; i < 150; i++)
        {
            World.Wait(1 / 30f);
            // A meteor still above y 9.85 is taken as just born; bonus meteors are skipped.
            var m = Meteors().FirstOrDefault(x => x.transform.position.y > 9.85f && x.mTYPE != Meteor.TYPE._BOUNS);
            if (m != null) return m;
        }
        throw new Exception("no meteor born");
    }

    static void Tap(Meteor m) { World.TapWorld(m.transform.position); }
    /// <summary>
    /// Taps a fixed screen point the tests use as empty space, so the tap counts as a miss.
    /// </summary>
    static void Miss() { World.Do("tap 60 1800"); }
    /// <summary>A point 0.15 past the meteor's right edge: inside the wide touch of super touch, outside the plain one.</summary>
    static Vector3 Edge(Meteor m) { return m.transform.position + new Vector3(m.GetComponent<SphereCollider>().radius * m.transform.localScale.x + 0.15f, 0, 0); }
    /// <summary>
    /// Taps the planet's world position, which starts fever only when the gauge is full.
    /// </summary>
    static void TapPlanet() { World.TapWorld(GM.targetPlanet); }

    /// <summary>Puts the meteor on the planet and runs the frames of the hit.</summary>
    static void Land(Meteor m) { m.transform.position = GM.targetPlanet + Vector3.up; World.Wait(2 / 30f); }

    /// <summary>A meteor just born on a cleared field: no other lands or is born for a second.</summary>
    static Meteor Only() { GM.AllClear(); return Fresh(); }
    /// <summary>
    /// Lands one meteor at a time until the hearts reach downTo, with 0 as the default; a landing
    /// that costs no heart just leads to another round.
    /// </summary>
    static void LoseHearts(int downTo = 0) { while (GM.nowHeart > downTo) Land(Only()); }

    /// <summary>Seeds Random so that its next draw of Range(0, 100) is at or under `percent` (hit) or over it.</summary>
    static void Chance(float percent, bool hit)
    {
        // Tries seeds 1, 2, 3 and so on until the first draw falls on the wanted side of the
        // percent.
        for (int s = 1; ; s++)
        {
            UnityEngine.Random.InitState(s);
            // Seeds again with the chosen value, so the game's next draw repeats the value just
            // tested. This works only if the roll is the next Random call the game makes.
            if ((UnityEngine.Random.Range(0f, 100f) <= percent) == hit) { UnityEngine.Random.InitState(s); return; }
        }
    }

    /// <summary>
    /// For the abilities passed to Chance, parameter1 is used as the chance in percent.
    /// </summary>
    static float P1(A a) { return D.mDAbilityInfo[a].parameter1; }
    static string Str(string id) { return D.mDStringTable[id]; }

    /// <summary>Whether an in-game message names the ability.</summary>
    static bool Said(A a) { return Said(Str(D.mDAbilityInfo[a].name)); }
    /// <summary>
    /// Searches every Text under the in-game message, so the name is found wherever the message
    /// puts it.
    /// </summary>
    static bool Said(string s) { return UI.mInGameMsg.GetComponentsInChildren<Text>().Any(t => t.text.Contains(s)); }

    /// <summary>
    /// A heart counts as full when its first child is active.
    /// </summary>
    static int Hearts() { return UI.g_Heart.Count(h => h.transform.GetChild(0).gameObject.activeSelf); }
    static bool Music(string clip) { return SoundManager.I().GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying && a.loop && a.clip.name == clip); }
    static bool Shown(GameObject g) { return g.activeInHierarchy; }
    /// <summary>
    /// The combo needed to fill the fever gauge. The gauge shows feverCombo * 100 / Need, so the
    /// 20% after two taps in the second test means Need is 10.
    /// </summary>
    static int Need { get { return (int)D.mDEnvironment["needComboForFeverMode"]; } }
    /// <summary>
    /// The highest combo with its own row in the combo point table; higher combos score as this
    /// one.
    /// </summary>
    static int Cap { get { return (int)D.mDEnvironment["maxComboWhenCalculatePoint"]; } }
    /// <summary>
    /// Loses and then regains app focus, as when the player leaves the app and comes back.
    /// </summary>
    static void Focus() { World.Do("focus false"); World.Do("focus true"); }

    // ---- the jobs ----

    [Fact]
    public void StartReadsSavedProgressPlaysTheMainMusicAndATapAfterTheIntroCameraShowsTheHomeOfTheCurrentPlanet()
    {
        World.Start(() =>
        {
            PlayerPrefs.SetInt("gold", 1234); PlayerPrefs.SetInt("bestScore", 5678);
            PlayerPrefs.SetInt("ADPoint", 3); PlayerPrefs.SetInt("maxWave", 4);
            PlayerPrefs.SetInt("PlanetCount", 3); PlayerPrefs.SetInt("getPlanet0", 1);
            // The saved list holds the entries 1, 0 and 3.
            PlayerPrefs.SetInt("getPlanet1", 0); PlayerPrefs.SetInt("getPlanet2", 3);
            PlayerPrefs.SetInt("nowPlanet", 3);
        });
        var u = UserData.I();
        Assert.Equal((1234, 5678, 3, 4, 3), (u.gold, u.bestScore, u.ADPoint, u.maxWave, u.nowPlanet));
        // The 0 entry is dropped when the list is loaded, leaving planets 1 and 3.
        Assert.Equal(new[] { 1, 3 }, u.getPlanet);
        // Two planets are owned, so the point is the base value plus two per-planet shares.
        Assert.Equal((D.mDEnvironment["basicPlanetPoint"] + 2 * D.mDEnvironment["planetPointPerPlanet"]).ToString(), UI.mMainTopPanel.t_PlanetPointValue.text);
        Assert.True(Music("BGM_main"));
        Assert.True(Shown(UI.g_GUI3));
        World.Do("tap 540 960");                               // the intro camera still plays: no end
        Assert.True(Shown(UI.g_GUI3));

        World.PastIntro();
        var home = UI.g_MainHome.GetComponent<HomePanel>();
        Assert.False(Shown(UI.g_GUI3));
        Assert.True(Shown(UI.g_MainHome));
        var planet = D.mDPlanetInfo[3];
        Assert.Equal(Str(planet.name), home.t_PlanetName.text);
        Assert.Equal(Str(planet.codeName), home.t_PlanetCode.text);
        Assert.Equal(Str(D.mDAbilityInfo[planet.ability1ID].name), home.t_Skill1name.text);
        Assert.Equal(Str(D.mDAbilityInfo[planet.ability2ID].name), home.t_Skill2name.text);
        // The best score is shown with a thousands separator, so 5678 becomes "5,678".
        Assert.Contains("5,678", home.t_BestScore.text);
        Assert.Equal("1,234", UI.mMainTopPanel.t_GoldValue.text);

        World.Start();  // a first start: planet 1 owned and saved, max wave 10
        Assert.Equal(new[] { 1 }, UserData.I().getPlanet);
        Assert.Equal((1, 10), (UserData.I().nowPlanet, UserData.I().maxWave));
        // The first start writes the planet 1 defaults back to the saved keys.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("PlanetCount"), PlayerPrefs.GetInt("getPlanet0")));
    }

    [Fact]
    public void AGameScoresTappedMeteorsLosesHeartsToGameOverAndTheResultSavesBestScoreAndGold()
    {
        Play();
        Assert.True(Shown(UI.g_PlayPanel) && !Shown(UI.g_Main) && Music("BGM_gamePlay"));
        Assert.Equal((3, "Wave 1"), (Hearts(), UI.t_Wave.text));

        var m = Fresh();
        Assert.Equal(Meteor.TYPE._NORAML, m.mTYPE);
        // In half a second the meteor moves lower and closer to the planet.
        float y = m.transform.position.y, d = Vector3.Distance(m.transform.position, GM.targetPlanet);
        World.Wait(0.5f);
        Assert.True(Vector3.Distance(m.transform.position, GM.targetPlanet) < d && m.transform.position.y < y);
        Tap(m);
        Assert.False(m.gameObject.activeSelf);
        // The first tap scores 10, earns 1 gold and starts the combo at 1.
        Assert.Equal(("10", "1", "1"), (UI.t_Point.text, UI.t_Gold.text, UI.t_Combo[0].text));
        Tap(Fresh());
        // The second tap adds 12 at combo 2, for 22 in all, and the gauge reads 2 * 100 / 10 =
        // 20%.
        Assert.Equal(("22", "2", "2"), (UI.t_Point.text, UI.t_Gold.text, UI.t_Combo[0].text));
        Assert.Equal("20%", UI.t_PercentValue.text);

        // Makes the miss-defense roll of planet 1 fail, so the miss resets both combos.
        Chance(P1(A._MissDefense), false);
        Miss();
        Assert.Equal((0, 0, "0%"), (GM.combo, GM.feverCombo, UI.t_PercentValue.text));
        Assert.True(Shown(UI.g_ComboMiss));

        Land(Fresh());
        Assert.Equal(2, Hearts());
        Assert.True(Said(Str("STR_Notice_HeartBreak")));
        Land(Fresh());
        Land(Fresh());
        var over = UI.g_GameOverWin.GetComponent<GameOverWin>();
        Assert.True(Shown(UI.g_GameOverWin) && Music("BGM_gameResult"));
        // The game over window counts down from 10, one step a second; once it runs out, the
        // result window replaces it.
        Assert.Equal((0, "10"), (Hearts(), over.t_CountNum.text));
        World.Wait(1.05f);
        Assert.Equal("9", over.t_CountNum.text);
        World.Wait(9);
        Assert.True(!Shown(UI.g_GameOverWin) && Shown(UI.g_ResultWin));

        var r = UI.g_ResultWin.GetComponent<ResultWin>();
        // The total score is the game score of 22 times the planet point, cut to an int, and shown
        // in N0 format.
        int total = (int)(22 * UserData.I().PlanetPoint);
        Assert.Equal(("22", total.ToString("N0"), "2"), (r.t_CalGameScore.text, r.t_TotalScore.text, r.t_TotalGold.text));
        Assert.Contains(UserData.I().PlanetPoint.ToString(), r.t_CalValue.text);
        // Nothing was saved before, so this total is a new best: it gets the label and is saved.
        Assert.True(Shown(r.g_BestLabel));
        Assert.Equal(total, PlayerPrefs.GetInt("bestScore"));

        World.Click("g_ResultWin/BtnExit");
        Assert.True(!Shown(UI.g_PlayPanel) && Shown(UI.g_MainHome) && Music("BGM_main"));
        // The game's 2 gold is added to the saved gold, which started at 0.
        Assert.Equal((2, "2"), (PlayerPrefs.GetInt("gold"), UI.mMainTopPanel.t_GoldValue.text));
    }

    [Fact]
    public void WavesAdvanceWhenTheirMeteorsAreOutWithAMessageOnANewLevelAndTheHighestWaveIsSaved()
    {
        // A saved highest wave of 2 means the first wave change below must not lower it.
        Play(prefs: () => PlayerPrefs.SetInt("maxWave", 2));
        GM.b_Test = true;  // meteors that land cost no heart
        World.Wait(D.mDWaveInfo[0].playTime - 0.1f);
        Assert.Equal(0, GM.nowWaveIndex);
        World.Wait(0.2f);
        // Row 1 still shows "Wave 1" and brings no next-wave message; the message comes only with
        // a new level.
        Assert.Equal((1, 2, "Wave 1"), (GM.nowWaveIndex, PlayerPrefs.GetInt("maxWave"), UI.t_Wave.text));
        Assert.False(Said(Str("STR_Notice_NextWave")));
        World.Wait(D.mDWaveInfo[1].playTime + D.mDWaveInfo[2].playTime);
        // Once the third row is passed, the saved highest wave rises to 3.
        Assert.Equal((3, 3, "Wave " + D.mDWaveInfo[3].level), (GM.nowWaveIndex, PlayerPrefs.GetInt("maxWave"), UI.t_Wave.text));
        Assert.True(Said(Str("STR_Notice_NextWave")));

        int last = D.mDWaveInfo.mData.Count - 1;  // past the last row the last wave plays again
        GM.Init(last, 0);
        GM.b_Test = true;
        // Half a second past the last row's play time, the index stays on the last row and meteors
        // are still born.
        World.Wait(D.mDWaveInfo[last].playTime + 0.5f);
        Assert.Equal(last, GM.nowWaveIndex);
        Fresh();
    }

    [Fact]
    public void PauseButtonHoldsPlayContinueCountsThreeTwoOneAndQuitShowsTheResult()
    {
        Play();
        var m = Fresh();
        World.Click("Btn_Pause");
        Assert.True(Shown(UI.g_PauseWin));
        var at = m.transform.position;
        int n = Meteors().Length;
        // While paused, the meteor does not move and no new meteors appear for two seconds.
        World.Wait(2);
        Assert.Equal((at, n), (m.transform.position, Meteors().Length));

        World.Click("BtnContinue");
        // Continue hides the pause window and counts 3, 2, 1 a second apart, and the meteor stays
        // still throughout.
        Assert.Equal((false, "3"), (Shown(UI.g_PauseWin), UI.t_ResumeCountNum.text));
        World.Wait(1);
        Assert.Equal("2", UI.t_ResumeCountNum.text);
        World.Wait(1);
        Assert.Equal("1", UI.t_ResumeCountNum.text);
        Assert.Equal(at, m.transform.position);
        World.Wait(1.1f);
        Assert.False(Shown(UI.t_ResumeCountNum.gameObject));
        // After the countdown its text is hidden and the meteor moves again.
        Assert.NotEqual(at, m.transform.position);

        World.Click("Btn_Pause");
        World.Click("BtnQuit");
        // Quitting from the pause goes straight to the result window with the result music.
        Assert.True(!Shown(UI.g_PauseWin) && Shown(UI.g_ResultWin) && Music("BGM_gameResult"));
    }

    [Fact]
    public void ReturningToTheAppPausesPlayAndAfterARestartOnlyTheNextReturnIsLetPass()
    {
        Play();
        Fresh();
        Focus();
        // Coming back to the app during play opens the pause window.
        Assert.True(Shown(UI.g_PauseWin));
        World.Click("BtnQuit");
        World.Click("g_ResultWin/BtnRestart");
        Assert.False(Shown(UI.g_ResultWin));
        // Restarting from the result starts a new game with the score at 0.
        Assert.Equal((GameManager.STATE._PLAY, "0"), (GM.mSTATE, UI.t_Point.text));

        Focus();  // the pass the restart set
        Assert.Equal((false, GameManager.STATE._PLAY), (Shown(UI.g_PauseWin), GM.mSTATE));
        // Only the first return after the restart is let through; the next one pauses again.
        Focus();
        Assert.True(Shown(UI.g_PauseWin));
    }

    /// <summary>Runs frames until the first meteor reaches the tutorial line.</summary>
    static void ToTheLine()
    {
        // Waits at most 300 frames, ten seconds of play, for the tutorial state.
        for (int i = 0; i < 300 && GM.mSTATE != GameManager.STATE._TUTO; i++) World.Wait(1 / 30f);
        Assert.Equal(GameManager.STATE._TUTO, GM.mSTATE);
    }

    [Fact]
    public void TheFirstGameTeachesTheTapAtTheLineAndTheFeverWhenTheGaugeFirstFillsOnceEach()
    {
        Play(tutorial: true);
        var tp = UI.mTutorialPanel;
        ToTheLine();
        Assert.True(Shown(tp.g_Step1Panel));
        var first = tp.meteor.GetComponent<Meteor>();
        // The tutorial starts when the lowest meteor crosses the tutorial line.
        Assert.True(first.transform.position.y < tp.g_TutoLine.transform.position.y);
        Assert.Equal(first, Meteors().OrderBy(x => x.transform.position.y).First());
        var other = Meteors().Last(x => x != first);
        var at = other.transform.position;
        World.Wait(1);
        Tap(other);
        Assert.True(other.gameObject.activeSelf);
        // During the step, the other meteors neither move nor break when tapped, and no score or
        // tutorial flag is saved.
        Assert.Equal((at, 0, 0), (other.transform.position, GM.score, PlayerPrefs.GetInt("tuto1")));

        Tap(first);
        Assert.False(first.gameObject.activeSelf || Shown(tp.g_Step1Panel));
        // Tapping the marked meteor ends the step, scores 10 and saves "tuto1".
        Assert.Equal((GameManager.STATE._PLAY, 10, 1), (GM.mSTATE, GM.score, PlayerPrefs.GetInt("tuto1")));
        World.Wait(2);  // the next meteors pass the line
        Assert.Equal(GameManager.STATE._PLAY, GM.mSTATE);

        var m = Fresh();
        // One short of a full gauge, so the next tap fills it and opens the second step.
        GM.feverCombo = Need - 1;
        Tap(m);
        Assert.True(Shown(tp.g_Step2Panel));
        Assert.Equal((GameManager.STATE._TUTO, 0), (GM.mSTATE, PlayerPrefs.GetInt("tuto2")));
        TapPlanet();
        Assert.True(GM.b_Fever && !Shown(tp.g_Step2Panel));
        // Tapping the planet starts fever, ends the step and saves "tuto2".
        Assert.Equal((GameManager.STATE._PLAY, 1), (GM.mSTATE, PlayerPrefs.GetInt("tuto2")));

        World.Restart();
        World.PastIntro();
        World.StartGame();
        World.Wait(6.5f);
        // With both flags saved, a meteor passes the line in a later game without stopping play,
        // and a full gauge opens no step.
        Assert.Contains(Meteors(), x => x.transform.position.y < tp.g_TutoLine.transform.position.y);
        m = Fresh();
        GM.feverCombo = Need - 1;
        Tap(m);
        Assert.Equal(GameManager.STATE._PLAY, GM.mSTATE);
        Assert.False(Shown(UI.mTutorialPanel.g_Step1Panel) || Shown(UI.mTutorialPanel.g_Step2Panel));
    }

    [Fact]
    public void ThePlanetsAbilitiesAndTheBonusAbilityActInPlayWithTheirMessages()
    {
        World.Start(() => { PlayerPrefs.SetInt("tuto1", 1); PlayerPrefs.SetInt("tuto2", 1); PlayerPrefs.SetInt("nowPlanet", 3); });
        World.PastIntro();
        World.Click("g_MainHome/BtnStart");
        UserData.I().mBonusAbility = A._SuperTouch;  // as bought in the ready window
        World.Click("mReadyWin/BtnStart");
        // The start shows messages for the planet's ability and for the bought bonus ability.
        Assert.True(Said(A._BonusCombo) && Said(A._SuperTouch));  // planet 3: bonus combo and rebirth
        var bonus = D.mDAbilityInfo[A._BonusCombo];
        // Bonus combo starts the game with a combo between its two parameters.
        Assert.InRange(GM.combo, bonus.parameter1, bonus.parameter2);
        // Only one of the combo texts is active, and it shows the current combo.
        Assert.Equal(GM.combo.ToString(), UI.t_Combo.Single(x => x.gameObject.activeSelf).text);

        // super touch: a tap just past a meteor's edge still breaks it
        var m = Fresh();
        World.TapWorld(Edge(m));
        Assert.False(m.gameObject.activeSelf);

        // Down to one heart, then a successful rebirth roll keeps that heart and no game over
        // window opens.
        LoseHearts(1);
        m = Only();
        Chance(P1(A._Rebirth), true);
        Land(m);
        Assert.Equal((1, true, false), (Hearts(), Said(A._Rebirth), Shown(UI.g_GameOverWin)));
        m = Only();
        Chance(P1(A._Rebirth), true);
        Land(m);  // once a game
        Assert.True(Shown(UI.g_GameOverWin));

        World.Click("g_GameOverWin/BtnNo");
        World.Click("g_ResultWin/BtnExit");
        // Leaving the result clears the bonus ability, so in the next game an edge tap no longer
        // breaks a meteor.
        Assert.Equal(A._None, UserData.I().mBonusAbility);
        World.StartGame();
        m = Fresh();
        World.TapWorld(Edge(m));
        Assert.True(m.gameObject.activeSelf);
    }

    [Fact]
    public void BackKeyInPlayEndsATutorialStepElseLeavesGameOverElseResultElseContinuesAPauseElsePauses()
    {
        Play(tutorial: true);
        ToTheLine();
        World.Back();
        // Back during the first step ends it and saves "tuto1", the same as the tap does.
        Assert.False(Shown(UI.mTutorialPanel.g_Step1Panel));
        Assert.Equal((GameManager.STATE._PLAY, 1), (GM.mSTATE, PlayerPrefs.GetInt("tuto1")));
        var m = Fresh();
        GM.feverCombo = Need - 1;
        Tap(m);
        World.Back();
        Assert.False(Shown(UI.mTutorialPanel.g_Step2Panel));
        // Back during the second step ends it and saves "tuto2", but no fever starts.
        Assert.Equal((GameManager.STATE._PLAY, 1, false), (GM.mSTATE, PlayerPrefs.GetInt("tuto2"), GM.b_Fever));

        World.Back();
        Assert.True(Shown(UI.g_PauseWin));
        World.Back();
        // Back on the pause window continues the game; the READY state covers the 3-second
        // countdown.
        Assert.Equal((false, GameManager.STATE._READY), (Shown(UI.g_PauseWin), GM.mSTATE));
        World.Wait(3.1f);

        LoseHearts();
        Assert.True(Shown(UI.g_GameOverWin));
        World.Back();
        Assert.True(!Shown(UI.g_GameOverWin) && Shown(UI.g_ResultWin));
        World.Back();
        // Back on the game over window goes to the result, and back on the result goes home.
        Assert.True(!Shown(UI.g_PlayPanel) && Shown(UI.g_MainHome));
    }

    // ---- the rules ----

    static int Point(int combo, bool fever = false)
    {
        // Combos above Cap use the Cap row; for example, Point(Cap + 5) equals Point(Cap).
        var row = D.mDComboPointInfo[Math.Min(combo, Cap)];
        // Fever mode uses its own column of the same row.
        return fever ? row.pointWhenFeverMode : row.point;
    }

    [Fact]
    public void ComboPointsFollowTheTableUpToItsCapAndTheComboShowsInItsSizeClass()
    {
        Play();
        GM.combo = Cap - 2;
        Tap(Fresh()); Tap(Fresh()); Tap(Fresh());
        // Starting from Cap - 2, the three taps reach Cap - 1, Cap and Cap + 1; the last two are
        // both paid at the Cap row, and each tap earns 1 gold.
        Assert.Equal((Cap + 1, Point(Cap - 1) + 2 * Point(Cap), "3"), (GM.combo, GM.score, UI.t_Gold.text));
        Assert.Equal((Cap + 1).ToString(), UI.t_Combo[1].text);
        // Exactly one combo text is active, here the one at index 1.
        Assert.Equal(1, UI.t_Combo.Count(x => x.gameObject.activeSelf));

        for (int i = 0; i < 2; i++)     // each miss shows the combo miss for a second
        {
            Chance(P1(A._MissDefense), false);
            Miss();
            Assert.True(Shown(UI.g_ComboMiss));
            World.Wait(1.2f);
            // The combo display is gone 1.2 seconds after the miss.
            Assert.False(Shown(UI.g_Combo));
        }
    }

    [Fact]
    public void TheFullGaugeStartsFeverOnAPlanetTapWhichBreaksMeteorsAddsBonusMeteorsAndEndsByItself()
    {
        Play();
        GM.feverCombo = Need - 2;
        TapPlanet();
        // Tapping the planet before the gauge is full does nothing.
        Assert.False(GM.b_Fever);
        Tap(Fresh());
        // The three gauge images mark a partly filled, a full and a running fever gauge.
        Assert.True(Shown(UI.Img_FeverGauge[0].gameObject));
        Tap(Fresh());
        Assert.Equal("100%", UI.t_PercentValue.text);
        Assert.True(Shown(UI.Img_FeverGauge[1].gameObject));
        Assert.False(GM.b_Fever);  // the scene does not start fever by itself

        // Waits for a meteor, so at least one is on the field when fever starts.
        Fresh();
        int n = Meteors().Length, score = GM.score;
        TapPlanet();
        Assert.True(GM.b_Fever);
        Assert.Empty(Meteors());
        // Starting fever breaks all n meteors one by one from combo 2, so they score at combos 3
        // to n + 2; for example, with n = 2 it adds Point(3) + Point(4).
        Assert.Equal(score + Enumerable.Range(3, n).Sum(c => Point(c)), GM.score);
        Assert.True(Shown(GM.g_fever_background) && !Shown(GM.g_background) && Music("BGM_fever"));
        Assert.True(Shown(UI.Img_FeverGauge[2].gameObject));

        float duration = D.mDEnvironment["feverModeDuration"];
        World.Wait(duration / 2);
        Assert.NotEmpty(Meteors());
        // Halfway through fever, only bonus meteors are on the field.
        Assert.All(Meteors(), x => Assert.Equal(Meteor.TYPE._BOUNS, x.mTYPE));
        var b = Meteors()[0];
        int combo = GM.combo;
        score = GM.score;
        Tap(b);
        Assert.False(b.gameObject.activeSelf);
        // A bonus tap is paid from the fever column, and the gauge stays at Need during fever.
        Assert.Equal((score + Point(combo + 1, true), Need), (GM.score, GM.feverCombo));
        Miss();
        // A miss during fever leaves the combo as it was.
        Assert.Equal(combo + 1, GM.combo);

        World.Wait(duration / 2 + 0.1f);
        Assert.False(GM.b_Fever);
        // When the duration runs out, fever ends by itself: the gauge resets, and the background
        // and music switch back.
        Assert.Equal((0, "0%"), (GM.feverCombo, UI.t_PercentValue.text));
        Assert.True(Shown(GM.g_background) && Music("BGM_gamePlay") && !Music("BGM_fever"));
        World.Wait(0.6f);
        // Bonus meteors are gone within 0.6 seconds of the end.
        Assert.DoesNotContain(Meteors(), x => x.mTYPE == Meteor.TYPE._BOUNS);
    }

    [Fact]
    public void AHardMeteorNeedsTwoTapsAndADivisionMeteorSplitsInTwo()
    {
        Play();
        GM.Init(5, 0);  // wave 5 holds both kinds, as a jump start into it would
        GM.b_Test = true;
        // Polls for up to 300 frames, ten seconds, for the first meteor of the given type, and
        // returns null if none appears.
        Meteor Of(Meteor.TYPE t) { Meteor m = null; for (int i = 0; i < 300 && m == null; i++) { World.Wait(1 / 30f); m = Meteors().FirstOrDefault(x => x.mTYPE == t); } return m; }

        var hard = Of(Meteor.TYPE._HARD);
        var at = hard.transform.position;
        Tap(hard);
        Assert.False(hard.gameObject.activeSelf);
        var after = Meteors().Single(x => x.mTYPE == Meteor.TYPE._HARDAFTER);
        // The first tap replaces the hard meteor with a _HARDAFTER meteor within 0.2 units of it,
        // which needs a second tap.
        Assert.InRange(Vector3.Distance(at, after.transform.position), 0, 0.2f);
        Tap(after);
        Assert.False(after.gameObject.activeSelf);

        var div = Of(Meteor.TYPE._DIV);
        float x0 = div.transform.position.x;
        Tap(div);
        var halves = Meteors().Where(x => x.mTYPE == Meteor.TYPE._DIVSUV).ToArray();
        Assert.Equal(2, halves.Length);
        World.Wait(0.3f);
        // The two halves move to opposite sides of the split meteor's x.
        Assert.True(halves[0].transform.position.x < x0 != halves[1].transform.position.x < x0);
        Tap(halves[0]); Tap(halves[1]);
        Assert.DoesNotContain(Meteors(), x => x.mTYPE == Meteor.TYPE._DIVSUV);
        // Five breaks, the hard meteor, its follow-up, the dividing meteor and both halves, earn 1
        // gold each.
        Assert.Equal(5, GM.getGold);
    }

    [Fact]
    public void TheLastHeartOpensTheContinueWindowOncePerGameAndContinuingPlaysOnWithOneHeart()
    {
        Play();
        Tap(Fresh());
        LoseHearts();
        Assert.True(Shown(UI.g_GameOverWin));
        // While the continue window is open, the game is in the RESULT state.
        Assert.Equal(GameManager.STATE._RESULT, GM.mSTATE);
        World.Click("g_GameOverWin/BtnYes");  // a rewarded video, then play goes on
        World.Wait(1.5f);
        // Continuing plays on with one heart and keeps the score of 10.
        Assert.Equal((false, GameManager.STATE._PLAY, 1, 10), (Shown(UI.g_GameOverWin), GM.mSTATE, Hearts(), GM.score));
        Assert.True(Said(Str("STR_Notice_ContinuousPlay")));

        LoseHearts();
        // The window is offered once per game, so the second loss goes straight to the result.
        Assert.True(!Shown(UI.g_GameOverWin) && Shown(UI.g_ResultWin));

        World.Click("g_ResultWin/BtnRestart");
        // A restart saves the 1 gold earned and starts a new game with 3 hearts at wave 1.
        Assert.Equal((1, 3, "0", "Wave 1"), (PlayerPrefs.GetInt("gold"), Hearts(), UI.t_Point.text, UI.t_Wave.text));
        LoseHearts();
        Assert.True(Shown(UI.g_GameOverWin));
        World.Click("g_GameOverWin/BtnNo");
        // The score is 0, so no best label shows.
        Assert.False(Shown(UI.g_ResultWin.GetComponent<ResultWin>().g_BestLabel));  // 0 is no best score
        World.Click("g_ResultWin/BtnExit");
        World.StartGame();
        LoseHearts();
        // A new game offers the continue window again.
        Assert.True(Shown(UI.g_GameOverWin));
    }

    [Fact]
    public void OnTapsMissAndComboDefenceMayKeepTheComboAndComboHeartAddsOneHeartOnce()
    {
        // Planet 1 holds miss defense and planet 2 combo defense; a successful roll on a miss
        // keeps both combos at 3.
        foreach (var (planet, a) in new[] { (1, A._MissDefense), (2, A._ComboDefense) })
        {
            Play(planet);
            Fresh();
            GM.combo = GM.feverCombo = 3;
            Chance(P1(a), true);
            Miss();
            Assert.Equal((3, 3), (GM.combo, GM.feverCombo));
            Assert.True(Said(a));
        }
        Play(5);
        for (int i = 0; i < 2; i++)
        {
            // Each tap lands exactly on the combo parameter1 of combo heart, but only the first
            // one adds a heart: 3 + 1 = 4, then still 4.
            GM.combo = (int)P1(A._ComboHeart) - 1;
            Tap(Fresh());
            Assert.Equal(4, Hearts());
        }
        Assert.True(Said(A._ComboHeart));
    }

    [Fact]
    public void OnAHeartLossActionReactionAutoFeverAndComboDefenceAct()
    {
        Play(4);
        var m = Only();
        Chance(P1(A._ActionReaction), true);
        Land(m);
        // Planet 4's action reaction fills the gauge to Need on a heart loss, showing 100%.
        Assert.Equal((Need, "100%"), (GM.feverCombo, UI.t_PercentValue.text));
        Assert.True(Said(A._ActionReaction));

        Play(5);
        m = Only();
        GM.combo = GM.feverCombo = Need;
        Land(m);
        Assert.True(GM.b_Fever && Said(A._AutoFever));
        // On planet 5, losing a heart with a full gauge starts fever by itself and resets the
        // combo.
        Assert.Equal((0, 2), (GM.combo, Hearts()));
        World.Wait(D.mDEnvironment["feverModeDuration"] + 0.1f);
        LoseHearts(1);
        m = Only();
        GM.feverCombo = Need;
        Land(m);
        // On the last heart, a full gauge starts no fever and the game over window opens.
        Assert.True(!GM.b_Fever && Shown(UI.g_GameOverWin));

        Play(2);
        GM.combo = GM.feverCombo = 3;
        Tap(Fresh());
        m = Only();
        Chance(P1(A._ComboDefense), true);
        Land(m);
        // Combo defense on a landing keeps both combos at 4, and the gauge shows 4 * 100 / Need.
        Assert.Equal((4, 4, 2, true), (GM.combo, GM.feverCombo, Hearts(), Said(A._ComboDefense)));
        Assert.Equal(GM.feverCombo * 100 / Need + "%", UI.t_PercentValue.text);
    }

    [Fact]
    public void AtFeverStartFeverBonusAddsPointsAndSuperFeverLengthensIt()
    {
        Play(2);  // super fever
        UserData.I().mBonusAbility = A._FeverBonus;
        // With the combo at Cap, every meteor broken at fever start pays Point(Cap), so anything
        // above n * Point(Cap) comes from fever bonus.
        GM.combo = Cap;
        Fresh();
        int n = Meteors().Length, score = GM.score;
        GM.feverCombo = Need;
        TapPlanet();
        Assert.InRange(GM.score - score - n * Point(Cap), P1(A._FeverBonus), D.mDAbilityInfo[A._FeverBonus].parameter2);
        Assert.True(Said(A._FeverBonus) && Said(A._SuperFever));
        // Super fever lengthens fever by its parameter1: fever is still on 0.2 seconds before the
        // longer end and off 0.1 seconds after it.
        World.Wait(D.mDEnvironment["feverModeDuration"] + P1(A._SuperFever) - 0.2f);
        Assert.True(GM.b_Fever);
        World.Wait(0.3f);
        Assert.False(GM.b_Fever);
    }
}
