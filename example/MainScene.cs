/*
 * The scene "main", built in code from the game's real classes as the engine's scene loader would
 * build it from the scene file: every field a script reads is set here. Objects are named after
 * the fields that hold them, so the player's `click` names them as the scripts do.
 */
using System;
using System.Collections.Generic;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds the "main" scene from code. The private and public helpers make named objects under a
/// parent. Build creates every object the game's scripts read and assigns it to their fields. The
/// object names matter: Program finds buttons and drag targets by name or path suffix, and
/// animation keys reach objects by path.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// These layer numbers are shared with Program.Show, which labels a sphere collider "meteor" or
    /// "planet" only by comparing its layer with these values. Build declares both names before any
    /// object is put on them.
    /// </summary>
    public const int MeteorLayer = 8, PlanetLayer = 9;

    // ---- building blocks ----

    public static GameObject Obj(string name, Transform parent, bool active = true)
    {
        // Makes a plain object with an ordinary Transform, for world-space things such as planets,
        // meteor prefabs and effects.
        var go = new GameObject(name);
        // Passing false as the second argument keeps the new object's local values, so any
        // position set afterwards is relative to the parent. A null parent leaves the object at
        // the root.
        go.transform.SetParent(parent, false);
        // With active false the object is built hidden, but callers can still add components and
        // set its fields.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Does the same as Obj but adds a RectTransform, so the object can be laid out as a child of
    /// the canvas.
    /// </summary>
    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The text argument is written directly. When a stringID is given, a TextAutoInput carrying
    /// that ID is also added. With a null stringID no TextAutoInput is added, which is how windows
    /// with a null title ID get a bare Title label.
    /// </summary>
    public static Text Label(string name, Transform parent, string text = "", string stringID = null)
    {
        var t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        if (stringID != null) t.gameObject.AddComponent<TextAutoInput>().stringID = stringID;
        return t;
    }

    /// <summary>
    /// The Image is added before the Button, and the Button component is returned. With a stringID
    /// the button gets a child label named "Text" carrying that ID. The active flag applies to the
    /// button's own object, as with BtnGuide, which starts hidden.
    /// </summary>
    public static Button Btn(string name, Transform parent, string stringID = null, bool active = true)
    {
        var go = UI(name, parent, active);
        go.AddComponent<Image>();
        if (stringID != null) Label("Text", go.transform, "", stringID);
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Returns the Image itself, not its object, so callers assign it directly to Image fields.
    /// </summary>
    static Image Img(string name, Transform parent, bool active = true) { return UI(name, parent, active).AddComponent<Image>(); }

    /// <summary>
    /// Creates an empty clip with just a name and a length in seconds. Keys and events are added
    /// later by the callers.
    /// </summary>
    static AnimationClip Clip(string name, float length)
    {
        return new AnimationClip { name = name, length = length };
    }

    /// <summary>
    /// Adds each clip as a state of the Animator. With no clips the Animator has no states, as for
    /// IntroBackground and the ready windows.
    /// </summary>
    static Animator AnimatorWith(GameObject go, params AnimationClip[] states)
    {
        var a = go.AddComponent<Animator>();
        foreach (var s in states) a.AddState(s);
        return a;
    }

    /// <summary>
    /// Makes a window: an inactive UI object with a "Title" label keyed by titleID, plus a
    /// component T. It returns that component so the caller can fill in its fields.
    /// </summary>
    static T Win<T>(string name, Transform parent, string titleID) where T : Component
    {
        var go = UI(name, parent, false);
        Label("Title", go.transform, "", titleID);
        return go.AddComponent<T>();
    }

    // ---- the scene ----

    public static void Build()
    {
        // The layers must be declared before planets and meteor prefabs assign these numbers to
        // their objects.
        LayerMask.DeclareLayer(MeteorLayer, "Meteor");
        LayerMask.DeclareLayer(PlanetLayer, "Planet");

        // The UserData object gets its component only; no fields are set on it.
        new GameObject("UserData", typeof(UserData));

        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.AudioClipList = new List<AudioClip>();
        // Adds one clip per Sound value, from _BGM_main up to but not including _End, so the
        // list's order follows the enum's order.
        for (var s = SoundManager.Sound._BGM_main; s < SoundManager.Sound._End; s++)
        {
            // Values up to and including _BGM_gameResult are given 60-second clips and every later
            // value 0.5 seconds. At 44100 Hz that comes to 2,646,000 and 22,050 samples.
            float seconds = s <= SoundManager.Sound._BGM_gameResult ? 60 : 0.5f;
            // Leading underscores are stripped from the name, so _BGM_main becomes a clip named
            // "BGM_main". The clip is mono, 44100 Hz and not streamed.
            sound.AudioClipList.Add(AudioClip.Create(s.ToString().TrimStart('_'), (int)(seconds * 44100), 1, 44100, false));
        }

        // Both cameras get the same size and position, so objects placed for one frame the same
        // way in the other.
        var mainCam = new GameObject("Main Camera").AddComponent<Camera>();
        mainCam.orthographicSize = 10;
        mainCam.transform.position = new Vector3(0, 0, -10);
        var selCam = new GameObject("PlanetSelCam").AddComponent<Camera>();
        selCam.orthographicSize = 10;
        selCam.transform.position = new Vector3(0, 0, -10);

        // This single point is both where every planet sits and GameManager's targetPlanet.
        var targetPlanet = new Vector3(0, -7, 0);
        // The count comes from the planet table. Both the planet list and the carousel slots are
        // built from it, so the two line up one to one.
        int planetCount = DPlanetCount();

        // The planets the game plays on, one per planet row, at the target.
        var planets = new GameObject("Planets").AddComponent<Planet>();
        // The planets are named from 1, so Planet1 is at list index 0. Each starts inactive on
        // PlanetLayer with a collider of radius 1.5, which Program.Show reports when active.
        planets.mList = new List<GameObject>();
        for (int i = 1; i <= planetCount; i++)
        {
            var p = Obj("Planet" + i, planets.transform, false);
            p.layer = PlanetLayer;
            p.transform.localPosition = targetPlanet;
            p.AddComponent<SphereCollider>().radius = 1.5f;
            planets.mList.Add(p);
        }

        // The home's 3D part.
        var homeGUI2 = Obj("HomeGUI2", null, false);
        // The home's 3D part has no parent and starts hidden. The planet sits at local y 9 inside
        // it.
        var homePlanet = Obj("t_Planet", homeGUI2.transform);
        homePlanet.transform.localPosition = new Vector3(0, 9, 0);
        var rotationDeco = Obj("RotationDeco", homeGUI2.transform, false);


        // The game field and the prefabs the pool copies.
        var background = Obj("g_background", null);
        // The plain background starts active and the fever background hidden.
        var feverBackground = Obj("g_fever_background", null, false);
        // Builds an inactive meteor template. fever_appear and fever_stop are added by name, while
        // fever_near is set only as the default clip. The meteor type is set on the Meteor
        // component after the other components are in place.
        Meteor Prefab(string name, Meteor.TYPE type)
        {
            var go = Obj(name, null, false);
            go.layer = MeteorLayer;
            go.AddComponent<SphereCollider>().radius = 0.5f;
            var ani = go.AddComponent<Animation>();
            ani.AddClip(Clip("fever_appear", 0.5f), "fever_appear");
            ani.AddClip(Clip("fever_stop", 0.5f), "fever_stop");
            ani.clip = Clip("fever_near", 0.5f);
            var m = go.AddComponent<Meteor>();
            m.mTYPE = type;
            return m;
        }
        // An effect template is just an inactive, empty root object with the given name.
        GameObject Effect(string name) { return Obj(name, null, false); }

        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        var gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.mCamera = mainCam;
        gm.targetPlanet = targetPlanet;
        gm.startPlanetY = 10;
        gm.BaseMeteor = Prefab("Meteor", Meteor.TYPE._NORAML);
        gm.BaseFastMeteor = Prefab("FastMeteor", Meteor.TYPE._FAST);
        gm.Base2TouchMeteor = Prefab("2TouchMeteor", Meteor.TYPE._HARD);
        gm.Base2TouchAfterMeteor = Prefab("2TouchAfterMeteor", Meteor.TYPE._HARDAFTER);
        gm.BaseDivMeteor = Prefab("DivMeteor", Meteor.TYPE._DIV);
        gm.BaseDivMeteorSuv = Prefab("DivMeteorSuv", Meteor.TYPE._DIVSUV);
        gm.BaseFeverMeteor = Prefab("FeverMeteor", Meteor.TYPE._BOUNS);
        gm.g_TouchBrokenEff = Effect("TouchBrokenEff");
        gm.g_TouchBrokenDivEff = Effect("TouchBrokenDivEff");
        gm.g_TouchBroken2TouchEff = Effect("TouchBroken2TouchEff");
        gm.g_TouchBrokenFeverEff = Effect("TouchBrokenFeverEff");
        gm.g_BrokenEff = Effect("BrokenEff");
        gm.g_BrokenDivEff = Effect("BrokenDivEff");
        gm.g_Broken2TouchEff = Effect("Broken2TouchEff");
        gm.g_BrokenFeverEff = Effect("BrokenFeverEff");
        gm.g_meteor_block_sign = Effect("meteor_block_sign");
        gm.g_eff_planetdamage = Effect("eff_planetdamage");
        gm.g_background = background;
        gm.g_fever_background = feverBackground;

        // ---- the canvas, under the camera whose clips fade it ----
        var camAni = new GameObject("UISelCamera").AddComponent<Animation>();
        var canvasGo = new GameObject("UICanvas", typeof(RectTransform));
        canvasGo.transform.SetParent(camAni.transform, false);
        var canvas = canvasGo.AddComponent<Canvas>();
        ((RectTransform)canvasGo.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        // The TransEff on the canvas is the component whose alpha the touch-start clip sets to 1.
        canvasGo.AddComponent<TransEff>();
        var c = canvasGo.transform;

        ui.mPlanet = planets;
        ui.UICanvas = canvas;
        ui.PlanetSelCam = selCam;
        // There is one sprite per ability type, indexed by the type's integer value up to _End.
        // For example, index 0 gets a sprite named "skill0".
        ui.s_skillIcon = new Sprite[(int)DAbilityInfo.TYPE._End];
        for (int i = 0; i < ui.s_skillIcon.Length; i++) ui.s_skillIcon[i] = new Sprite { name = "skill" + i };

        // Intro.
        camAni.clip = Clip("intro_camera", 2);                  // the default clip: it plays at start
        // The default clip is also registered under its own name so it can be played again by that
        // name.
        camAni.AddClip(camAni.clip, "intro_camera");
        var touchStart = Clip("intro_camera_touchstart", 1);
        // At second 1, the end of this clip, it sets alpha to 1 on the TransEff components of the
        // canvas and of g_Main.
        touchStart.AddFloatKey(1, "UICanvas", typeof(TransEff), "alpha", 1);
        touchStart.AddFloatKey(1, "UICanvas/g_Main", typeof(TransEff), "alpha", 1);
        camAni.AddClip(touchStart, "intro_camera_touchstart");
        ui.Ani_UISelCamera = camAni;
        ui.g_GUI3 = UI("g_GUI3", c);
        Label("TouchToStart", ui.g_GUI3.transform, "", "STR_UI_TouchToStart");
        ui.Btn_MoreGames = Btn("Btn_MoreGames", ui.g_GUI3.transform, "STR_UI_MoreGames");
        // IntroBackground gets an Animator with no states.
        ui.Ani_intro_background = AnimatorWith(UI("IntroBackground", c));

        // Main: top bar, home, select.
        ui.g_Main = UI("g_Main", c);
        // g_Main gets its own TransEff, the one the touch-start clip reaches through
        // "UICanvas/g_Main".
        ui.g_Main.AddComponent<TransEff>();
        var main = ui.g_Main.transform;

        var top = UI("MainTopPanel", main).AddComponent<MainTopPanel>();
        ui.mMainTopPanel = top;
        top.BtnBack = Btn("BtnBack", top.transform);
        var pointAni = UI("Ani__PlanetPoint", top.transform);
        top.t_PlanetPointValue = Label("t_PlanetPointValue", pointAni.transform);
        top.t_AddPlanetPoint = Label("t_AddPlanetPoint", pointAni.transform);
        // The keys show t_AddPlanetPoint at second 0 and hide it at second 1. The path is relative
        // to Ani__PlanetPoint, so the label must stay its direct child under that name.
        var pointClip = Clip("AddPlanetPointAni2", 1);
        pointClip.AddActiveKey(0, "t_AddPlanetPoint", true);
        pointClip.AddActiveKey(1, "t_AddPlanetPoint", false);
        top.Ani__PlanetPoint = AnimatorWith(pointAni, pointClip);
        top.t_GoldValue = Label("t_GoldValue", top.transform);
        top.BtnRecharge = Btn("BtnRecharge", top.transform);
        top.BtnOption = Btn("BtnOption", top.transform, "STR_UI_Option");

        var home = UI("g_MainHome", main).AddComponent<HomePanel>();
        ui.g_MainHome = home.gameObject;
        var h = home.transform;
        home.t_BestScore = Label("t_BestScore", h);
        home.BtnRanking = Btn("BtnRanking", h, "STR_UI_Ranking");
        home.BtnSel = Btn("BtnSel", h, "STR_UI_SelectPlanet");
        home.t_PlanetCode = Label("t_PlanetCode", h);
        home.t_PlanetName = Label("t_PlanetName", h);
        home.BtnStart = Btn("BtnStart", h, "STR_UI_Start");
        home.BtnSpeechBubble = Btn("BtnSpeechBubble", h, "STR_UI_SpeechBubble");
        // The home panel receives the 3D objects built earlier outside the canvas.
        home.GUI2 = homeGUI2;
        home.t_Planet = homePlanet.transform;
        home.RotationDeco = rotationDeco;
        home.BtnSkill1 = Btn("BtnSkill1", h);
        home.i_skill1Icon = Img("i_skill1Icon", home.BtnSkill1.transform);
        home.t_Skill1name = Label("t_Skill1name", home.BtnSkill1.transform);
        home.t_Skill1Explain = Label("t_Skill1Explain", home.BtnSkill1.transform);
        home.BtnSkill2 = Btn("BtnSkill2", h);
        home.i_skill2Icon = Img("i_skill2Icon", home.BtnSkill2.transform);
        home.t_Skill2name = Label("t_Skill2name", home.BtnSkill2.transform);
        home.t_Skill2Explain = Label("t_Skill2Explain", home.BtnSkill2.transform);

        // The select panel starts hidden, so only the home is shown under g_Main at first.
        var sel = UI("g_MainSelect", main, false).AddComponent<SelectPanel>();
        ui.g_MainSelect = sel.gameObject;
        var s1 = sel.transform;
        // The planet carousel: one slot per planet, turned by the scroll area.
        var selectGUI2 = Obj("SelectGUI2", s1, false);
        var planetTurn = Obj("planetTurn", selectGUI2.transform);
        // Each slot is numbered from 1 like its planet, keeps itself as g_Base and gets one
        // "Model" child in gList.
        for (int i = 1; i <= planetCount; i++)
        {
            var slot = Obj("PlanetSlot" + i, planetTurn.transform);
            var pp = slot.AddComponent<planetParent>();
            pp.num = i;
            pp.g_Base = slot;
            pp.gList.Add(Obj("Model", slot.transform));
        }
        sel.t_ADNum = Label("t_ADNum", s1);
        sel.BtnRechargeADNum = Btn("BtnRechargeADNum", s1);
        sel.t_PlanetName = Label("t_PlanetName", s1);
        sel.t_PlanetNum = Label("t_PlanetNum", s1);
        sel.t_PlanetGetNum = Label("t_PlanetGetNum", s1);
        sel.BtnBuyAd = Btn("BtnBuyAd", s1);
        sel.t_BuyAd = Label("t_BuyAd", sel.BtnBuyAd.transform);
        sel.BtnBuyGold = Btn("BtnBuyGold", s1);
        sel.t_BuyGold = Label("t_BuyGold", sel.BtnBuyGold.transform);
        sel.BtnUse = Btn("BtnUse", s1, "STR_UI_Use");
        sel.g_BtnUseOK = UI("g_BtnUseOK", s1);
        Label("Text", sel.g_BtnUseOK.transform, "", "STR_UI_InUse");
        sel.GUI2 = selectGUI2;
        sel.i_skill1Icon = Img("i_skill1Icon", s1);
        sel.t_Skill1name = Label("t_Skill1name", s1);
        sel.t_Skill1Explain = Label("t_Skill1Explain", s1);
        sel.i_skill2Icon = Img("i_skill2Icon", s1);
        sel.t_Skill2name = Label("t_Skill2name", s1);
        sel.t_Skill2Explain = Label("t_Skill2Explain", s1);
        sel.Btn_ScrollRect = Btn("Btn_ScrollRect", s1);
        sel.g_Icon_Lock = UI("g_Icon_Lock", s1);
        sel.planetTurn = planetTurn.transform;
        sel.g_Bplanet = Obj("g_Bplanet", selectGUI2.transform);
        sel.g_SelectedPlanet = Obj("g_SelectedPlanet", selectGUI2.transform, false);
        // These are scroll tuning numbers set on SelectPanel.
        sel.ScrollRate = 0.3f;
        sel.ScrollSpeedRate = 0.01f;
        sel.ScrollSpeedMinusRate = 5;
        sel.g_AddPlanetPoint = UI("g_AddPlanetPoint", s1);
        // This Animator is not stored in any field and can be reached only through
        // g_AddPlanetPoint.
        AnimatorWith(sel.g_AddPlanetPoint, Clip("AddPlanetPointAni", 1));

        // Popups, each a child of one panel, behind which the shadow is put.
        var popup = UI("PopupPanel", c, false).transform;
        ui.g_ShadowPanel = UI("g_ShadowPanel", popup, false);

        var opt = Win<Option>("mOption", popup, "STR_UI_Option");
        ui.mOption = opt;
        Label("BGM", opt.transform, "", "STR_UI_BGM");
        opt.g_BGMBtnON = Btn("g_BGMBtnON", opt.transform).gameObject;
        opt.g_BGMBtnOFF = Btn("g_BGMBtnOFF", opt.transform).gameObject;
        Label("Effect", opt.transform, "", "STR_UI_Effect");
        opt.g_EffBtnON = Btn("g_EffBtnON", opt.transform).gameObject;
        opt.g_EffBtnOFF = Btn("g_EffBtnOFF", opt.transform).gameObject;
        Label("Language", opt.transform, "", "STR_UI_Language");
        // The Image returned here is the background Btn added to the button. The LanOn and LanOff
        // sprites below are set on the same panel.
        opt.Img_kor = Btn("Img_kor", opt.transform).GetComponent<Image>();
        // The language names are given as literal text with no string ID, so they do not change
        // with the language.
        Label("Text", opt.Img_kor.transform, "한국어");
        opt.Img_eng = Btn("Img_eng", opt.transform).GetComponent<Image>();
        Label("Text", opt.Img_eng.transform, "English");
        opt.LanOn = new Sprite { name = "LanOn" };
        opt.LanOff = new Sprite { name = "LanOff" };
        opt.BtnADSetting = Btn("BtnADSetting", opt.transform, "STR_UI_ADSetting");
        opt.BtnClose = Btn("BtnClose", opt.transform, "STR_UI_Close");
        opt.BtnCloseX = Btn("BtnCloseX", opt.transform);
        // The language-change confirmation is a sibling of the option window under the popup
        // panel, not a child of it.
        opt.g_ChangeLan = UI("g_ChangeLan", popup, false);
        Label("Text", opt.g_ChangeLan.transform, "", "STR_UI_ChangeLanguage");
        opt.BtnChangeLan_Yes = Btn("BtnChangeLan_Yes", opt.g_ChangeLan.transform, "STR_UI_Yes");
        opt.BtnChangeLan_No = Btn("BtnChangeLan_No", opt.g_ChangeLan.transform, "STR_UI_No");
        opt.BtnChangeLanCloseX = Btn("BtnChangeLanCloseX", opt.g_ChangeLan.transform);

        var explain = Win<ExplainSkill>("mExplainSkill", popup, "STR_UI_Skill");
        ui.mExplainSkill = explain;
        explain.t_Title = Label("t_Title", explain.transform);
        explain.t_Explain = Label("t_Explain", explain.transform);
        explain.t_Icon = Img("t_Icon", explain.transform);
        explain.BtnCloseX = Btn("BtnCloseX", explain.transform);

        // AddSkill gets only a bare object, with no title or children.
        ui.mAddSkill = UI("mAddSkill", popup, false).AddComponent<AddSkill>();

        // The windows that offer an ad, or a yes, with a No and an X beside it.
        (Button, Button, Button) Choice(Component w, string yes, string yesID)
        {
            // Returns the yes button first, then "BtnNo", then "BtnCloseX". These names repeat
            // across several windows, so Program's click needs a path suffix such as
            // "mGetGoldAD/BtnNo" when more than one of them is active.
            return (Btn(yes, w.transform, yesID), Btn("BtnNo", w.transform, "STR_UI_No"), Btn("BtnCloseX", w.transform));
        }
        var getGold = Win<GetGoldAD>("mGetGoldAD", popup, "STR_UI_GetGoldAD");
        ui.mGetGoldAD = getGold;
        getGold.t_GetPrice = Label("t_GetPrice", getGold.transform);
        (getGold.BtnViewAD, getGold.BtnNo, getGold.BtnCloseX) = Choice(getGold, "BtnViewAD", "STR_UI_WatchAD");

        var lackAD = Win<LackADPoint>("mLackADPoint", popup, "STR_UI_LackADPoint");
        ui.mLackADPoint = lackAD;
        (lackAD.BtnViewAD, lackAD.BtnNo, lackAD.BtnCloseX) = Choice(lackAD, "BtnViewAD", "STR_UI_WatchAD");

        var lackGold = Win<LackGold>("mLackGold", popup, "STR_UI_LackGold");
        ui.mLackGold = lackGold;
        lackGold.t_GetPrice = Label("t_GetPrice", lackGold.transform);
        (lackGold.BtnViewAD, lackGold.BtnNo, lackGold.BtnCloseX) = Choice(lackGold, "BtnViewAD", "STR_UI_WatchAD");

        var quit = Win<GameQuit>("mGameQuit", popup, "STR_UI_GameQuit");
        ui.mGameQuit = quit;
        (quit.BtnYes, quit.BtnNo, quit.BtnCloseX) = Choice(quit, "BtnYes", "STR_UI_Yes");

        // With withNo false only BtnYes is made, which gives mOKWin a single button. A null
        // titleID gives a title label without an ID.
        YesNoWin YesNo(string name, string titleID, bool withNo = true)
        {
            var w = Win<YesNoWin>(name, popup, titleID);
            w.text_content = Label("text_content", w.transform);
            if (withNo) (w.BtnYes, w.BtnNo, w.BtnCloseX) = Choice(w, "BtnYes", "STR_UI_Yes");
            else w.BtnYes = Btn("BtnYes", w.transform, "STR_UI_Yes");
            return w;
        }
        ui.mScoreStartWin = YesNo("mScoreStartWin", "STR_UI_ScoreStart");
        ui.mGetADPointADWin = YesNo("mGetADPointADWin", "STR_UI_GetADPoint");
        ui.mYesNoWin = YesNo("mYesNoWin", null);
        ui.mOKWin = YesNo("mOKWin", null, false);

        ReadyWin Ready(string name, bool withAD)
        {
            var w = Win<ReadyWin>(name, popup, "STR_UI_Ready");
            var t = w.transform;
            // The window's Animator has no states.
            AnimatorWith(w.gameObject);
            w.BtnCloseX = Btn("BtnCloseX", t);
            w.i_Icon_Random = Img("i_Icon_Random", t);
            // i_Icon sits inside IconFrame, which starts hidden.
            w.i_Icon = Img("i_Icon", UI("IconFrame", t, false).transform);
            w.t_Skillname = Label("t_Skillname", t);
            w.BtnBuySkill = Btn("BtnBuySkill", t, "STR_UI_BuySkill");
            w.t_BuySkillGold = Label("t_BuySkillGold", w.BtnBuySkill.transform);
            w.BtnStart = Btn("BtnStart", t, "STR_UI_Start");
            // Only the ad variant gets BtnADStart and t_ADText2. For mReadyWin these fields are
            // left unset here.
            if (withAD)
            {
                w.BtnADStart = Btn("BtnADStart", t, "STR_UI_ADStart");
                w.t_ADText2 = Label("t_ADText2", t);
            }
            // The purchase box's clip shows the ability at its end: its event reaches SkillChange,
            // and it keys the guide button on.
            w.g_PurchaseBox = UI("g_PurchaseBox", t);
            // SkillChange gets a reference back to the window that owns it.
            w.g_PurchaseBox.AddComponent<SkillChange>().mReadyWin = w;
            w.BtnGuide = Btn("BtnGuide", w.g_PurchaseBox.transform, null, false);
            var clip = Clip("RandomSkillAni", 1);
            // The event time equals the clip's length of 1 second.
            clip.AddEvent(new AnimationEvent { time = 1, functionName = "SkillChangeView" });
            clip.AddActiveKey(1, "BtnGuide", true);
            // The Animator is disabled so the clip stays still until something enables it.
            AnimatorWith(w.g_PurchaseBox, clip).enabled = false;
            return w;
        }
        ui.mReadyWin = Ready("mReadyWin", false);
        ui.mReadyADWin = Ready("mReadyADWin", true);

        ui.g_NoAdWin = UI("g_NoAdWin", popup, false);
        Label("Text", ui.g_NoAdWin.transform, "", "STR_UI_NoAd");
        var autoClose = Clip("AutoCloseWin", 2);
        // The empty path keys the animated object itself, so g_NoAdWin hides itself at second 2,
        // the end of its clip.
        autoClose.AddActiveKey(2, "", false);
        AnimatorWith(ui.g_NoAdWin, autoClose);

        // Play.
        ui.g_PlayPanel = UI("g_PlayPanel", c, false);
        var play = ui.g_PlayPanel.transform;
        // There are five hearts, g_Heart0 to g_Heart4, each with a "Fill" child.
        ui.g_Heart = new GameObject[5];
        for (int i = 0; i < ui.g_Heart.Length; i++)
        {
            ui.g_Heart[i] = UI("g_Heart" + i, play);
            UI("Fill", ui.g_Heart[i].transform);
        }
        ui.t_Gold = Label("t_Gold", play);
        ui.t_Point = Label("t_Point", play);
        ui.t_Wave = Label("t_Wave", play);
        ui.Btn_Pause = Btn("Btn_Pause", play, "STR_UI_Pause");
        ui.g_Combo = UI("g_Combo", play, false);
        var comboShow = UI("ComboShow", ui.g_Combo.transform);
        ui.t_Combo = new Text[5];
        for (int i = 0; i < ui.t_Combo.Length; i++) ui.t_Combo[i] = Label("t_Combo" + i, comboShow.transform);
        ui.g_ComboMiss = UI("g_ComboMiss", ui.g_Combo.transform, false);
        Label("Text", ui.g_ComboMiss.transform, "Miss");
        ui.g_FeverGauge = UI("g_FeverGauge", play);
        ui.Img_FeverGauge = new Image[3];
        // Each of the three gauge images sits in its own holder, and only FeverGauge0 starts
        // active.
        for (int i = 0; i < 3; i++) ui.Img_FeverGauge[i] = Img("Img_FeverGauge" + i, UI("FeverGauge" + i, ui.g_FeverGauge.transform, i == 0).transform);
        // The "Rain" object with its SoftMaskScript hangs under the third gauge image.
        UI("Rain", ui.Img_FeverGauge[2].transform).AddComponent<SoftMaskScript>();
        ui.t_PercentValue = Label("t_PercentValue", ui.g_FeverGauge.transform);

        // The message object has no parent and starts hidden, so Program.Show does not list it.
        // InGameMsg receives it through g_Text.
        var msgText = new GameObject("InGameMsgText", typeof(RectTransform));
        msgText.AddComponent<Text>();
        msgText.AddComponent<Animation>().clip = Clip("msg", 2);
        msgText.SetActive(false);
        ui.mInGameMsg = UI("mInGameMsg", play).AddComponent<InGameMsg>();
        ui.mInGameMsg.g_Text = msgText;
        ui.t_ResumeCountNum = Label("t_ResumeCountNum", play);
        // The resume countdown label is created and then hidden at once.
        ui.t_ResumeCountNum.gameObject.SetActive(false);

        var tuto = UI("mTutorialPanel", play).AddComponent<TutorialPanel>();
        ui.mTutorialPanel = tuto;
        tuto.g_Step1Panel = UI("g_Step1Panel", tuto.transform, false);
        Label("Text", tuto.g_Step1Panel.transform, "", "STR_UI_Tutorial1");
        tuto.g_MaskArea = UI("g_MaskArea", tuto.g_Step1Panel.transform, false);
        tuto.g_Step2Panel = UI("g_Step2Panel", tuto.transform, false);
        Label("Text", tuto.g_Step2Panel.transform, "", "STR_UI_Tutorial2");
        tuto.g_TutoLine = UI("g_TutoLine", tuto.transform);
        // This sets the world position, not the local one, to y -2.
        tuto.g_TutoLine.transform.position = new Vector3(0, -2, 0);
        // The tutorial receives the same main camera and canvas as the game.
        tuto.mainCam = mainCam;
        tuto.UICanvas = canvas;

        // The in-game windows.
        var wins = UI("InGameWinPanel", c, false).transform;
        var over = Win<GameOverWin>("g_GameOverWin", wins, "STR_UI_GameOver");
        ui.g_GameOverWin = over.gameObject;
        over.t_CountNum = Label("t_CountNum", over.transform);
        over.BtnYes = Btn("BtnYes", over.transform, "STR_UI_Yes");
        over.BtnNo = Btn("BtnNo", over.transform, "STR_UI_No");

        var pause = Win<PauseWin>("g_PauseWin", wins, "STR_UI_Pause");
        ui.g_PauseWin = pause.gameObject;
        pause.BtnContinue = Btn("BtnContinue", pause.transform, "STR_UI_Continue");
        pause.BtnQuit = Btn("BtnQuit", pause.transform, "STR_UI_Quit");

        var result = Win<ResultWin>("g_ResultWin", wins, "STR_UI_Result");
        ui.g_ResultWin = result.gameObject;
        var r = result.transform;
        result.g_BestScoreEffectPanel = UI("g_BestScoreEffectPanel", r, false);
        result.g_BestLabel = UI("g_BestLabel", r, false);
        Label("Text", result.g_BestLabel.transform, "", "STR_UI_BestScore");
        result.t_CalGameScore = Label("t_CalGameScore", r);
        result.t_CalValue = Label("t_CalValue", r);
        result.t_TotalScore = Label("t_TotalScore", r);
        result.t_TotalGold = Label("t_TotalGold", r);
        result.BtnAD = Btn("BtnAD", r, "STR_UI_DoubleGold");
        result.g_BtnAD_Get = UI("g_BtnAD_Get", r, false);
        result.BtnExit = Btn("BtnExit", r, "STR_UI_Exit");
        result.BtnRestart = Btn("BtnRestart", r, "STR_UI_Restart");

        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("TapjoyUnityInit", typeof(TapjoyUnityInit));
    }

    /// <summary>One planet object per planet row: the scene is made for the shipped table.</summary>
    static int DPlanetCount()
    {
        // Only the number of top-level rows is used. If the asset is missing, reading .text on the
        // null result throws and Build stops here.
        var rows = SimpleJSON.JSON.Parse(((TextAsset)Resources.Load("Json/DPlanetInfo")).text);
        return rows.Count;
    }
}
