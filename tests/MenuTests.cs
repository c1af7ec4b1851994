/*
 * The menus: planet selection and purchase, use of a planet, the ready window's random
 * bonus ability, skill explanation, options and language, the back key and quitting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static UIManager UI => UIManager.I();
    static SelectPanel Sel => UI.g_MainSelect.GetComponent<SelectPanel>();
    static HomePanel Home => UI.g_MainHome.GetComponent<HomePanel>();
    /// <summary>
    /// Expected texts are looked up through the loaded string table rather than written as
    /// literals, so the checks hold in whichever language the data manager has loaded.
    /// </summary>
    static string Str(string id) => DataManager.I().mDStringTable[id];
    static DPlanetInfo.data Planet(int id) => DataManager.I().mDPlanetInfo[id];
    /// <summary>
    /// Ability rows are looked up by the integer ids stored on planet rows and by the bonus ability
    /// cast to int.
    /// </summary>
    static DAbilityInfo.data Ability(int id) => DataManager.I().mDAbilityInfo[id];
    /// <summary>
    /// Chains two lookups: the ability row gives a string id, and the string table turns that id
    /// into the shown name.
    /// </summary>
    static string AbilityName(int id) => Str(Ability(id).name);

    /// <summary>
    /// Writes owned planets in the layout the game reads back: a count under "PlanetCount" and one
    /// "getPlanet" key per index, in the given order. The tests call it from World.Start's setup
    /// action.
    /// </summary>
    static void Own(params int[] planets)
    {
        PlayerPrefs.SetInt("PlanetCount", planets.Length);
        for (int i = 0; i < planets.Length; i++) PlayerPrefs.SetInt("getPlanet" + i, planets[i]);
    }

    /// <summary>From the home: opens the select screen and turns on to `planet`, a planet a drag.</summary>
    static void SelectPlanet(int planet)
    {
        World.Click("BtnSel");
        // One drag from x 700 to x 500 turns the carousel one planet forward, so starting on
        // planet 1 it takes planet minus one drags; for example, planet 3 needs two.
        for (int i = 1; i < planet; i++) World.Do("drag Btn_ScrollRect 700 500");
        // Fails right away if the carousel settled on some other planet, so the test using the
        // helper does not go on from the wrong screen.
        Assert.Equal(Str(Planet(planet).name), Sel.t_PlanetName.text);
    }

    /// <summary>
    /// Looping sources that are playing count as background music; sources that do not loop are
    /// left out of this check.
    /// </summary>
    static bool BgmPlaying() =>
        SoundManager.I().GetComponentsInChildren<AudioSource>().Any(a => a.loop && a.isPlaying);

    [Fact]
    public void SelectButtonOpensTheCarouselWhichSettlesOnADraggedPlanetAndShowsItsInfoAndBackReturnsHome()
    {
        World.Start(() => PlayerPrefs.SetInt("gold", 800));
        World.PastIntro();
        World.Click("BtnSel");
        Assert.True(UI.g_MainSelect.activeSelf);
        Assert.False(UI.g_MainHome.activeSelf);
        // The carousel has one child per planet row, and each child carries a planetParent
        // component.
        Assert.Equal(DataManager.I().mDPlanetInfo.mData.Count, Sel.planetTurn.childCount);
        for (int i = 0; i < Sel.planetTurn.childCount; i++) Assert.NotNull(Sel.planetTurn.GetChild(i).GetComponent<planetParent>());
        Assert.Equal(Str(Planet(1).name), Sel.t_PlanetName.text);

        World.Do("drag Btn_ScrollRect 700 500");
        var p = Planet(2);
        // Each drag turns the carousel 60 degrees, so planet 2 sits at 60 and planet 6 at 300.
        Assert.Equal(60f, Sel.planetTurn.localEulerAngles.y, 2);
        Assert.Equal(Str(p.name), Sel.t_PlanetName.text);
        Assert.Equal(Str(p.codeName), Sel.t_PlanetNum.text);
        Assert.Equal(AbilityName(p.ability1ID), Sel.t_Skill1name.text);
        Assert.Equal(AbilityName(p.ability2ID), Sel.t_Skill2name.text);
        Assert.Same(UI.s_skillIcon[p.ability2ID], Sel.i_skill2Icon.sprite);
        // Planet 2 is not owned, so the lock shows with its 500 gold price and no AD-point button.
        Assert.True(Sel.g_Icon_Lock.activeSelf);
        Assert.Equal("500", Sel.t_BuyGold.text);
        Assert.False(Sel.BtnBuyAd.gameObject.activeSelf);

        World.Do("drag Btn_ScrollRect 300 700");              // two back, past the first: the last
        Assert.Equal(Str(Planet(6).name), Sel.t_PlanetName.text);
        Assert.Equal(300f, Sel.planetTurn.localEulerAngles.y, 2);
        // Planet 6 is priced in AD points, at 10.
        Assert.Equal("10", Sel.t_BuyAd.text);

        World.Click("BtnBack");
        // Back swaps the two screens, showing the home and hiding the select screen.
        Assert.True(UI.g_MainHome.activeSelf);
        Assert.False(UI.g_MainSelect.activeSelf);
    }

    [Fact]
    public void BuyingWithGoldTakesThePriceSavesThePlanetAndShowsThePlanetPointAfterTheAnimations()
    {
        // 800 gold covers planet 2's 500, leaving 300, as checked below.
        World.Start(() => PlayerPrefs.SetInt("gold", 800));
        World.PastIntro();
        SelectPlanet(2);
        string before = UI.mMainTopPanel.t_PlanetPointValue.text;
        World.Click("BtnBuyGold");

        Assert.Equal(300, PlayerPrefs.GetInt("gold"));
        Assert.Equal("300", UI.mMainTopPanel.t_GoldValue.text);
        // Planet 1 is owned from the first start, so the purchase raises the count to 2 and stores
        // planet 2 at index 1.
        Assert.Equal(2, PlayerPrefs.GetInt("PlanetCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("getPlanet1"));
        Assert.Equal(Util.StringTable("STR_UI_PlanetState", 2), Sel.t_PlanetGetNum.text);
        // The top panel shows the gain as "+" followed by the per-planet value from the
        // environment table.
        Assert.Equal("+" + DataManager.I().mDEnvironment["planetPointPerPlanet"], UI.mMainTopPanel.t_AddPlanetPoint.text);
        Assert.True(Sel.g_AddPlanetPoint.activeSelf);
        Assert.True(Sel.BtnUse.gameObject.activeSelf);
        Assert.False(Sel.g_Icon_Lock.activeSelf);
        // The shown planet point keeps its old value until the animations end: after 1 second the
        // add popup is gone but the value is still old, and only after a further 0.6 seconds does
        // it match UserData.PlanetPoint.
        Assert.Equal(before, UI.mMainTopPanel.t_PlanetPointValue.text);

        World.Wait(1);
        Assert.False(Sel.g_AddPlanetPoint.activeSelf);
        Assert.True(UI.mMainTopPanel.Ani__PlanetPoint.GetCurrentAnimatorStateInfo(0).IsName("AddPlanetPointAni2"));
        Assert.Equal(before, UI.mMainTopPanel.t_PlanetPointValue.text);
        World.Wait(0.6f);
        Assert.Equal(UserData.I().PlanetPoint.ToString(), UI.mMainTopPanel.t_PlanetPointValue.text);
    }

    [Fact]
    public void TooLittleGoldOpensLackGoldAndTooFewADPointsOpenLackADPointAndTheirNoAndXCloseThem()
    {
        // 499 gold is one short of planet 2's 500. Planet 3 turns out to cost 3 AD points: 3 buys
        // it in a later test, so 2 falls one short.
        World.Start(() => { PlayerPrefs.SetInt("gold", 499); PlayerPrefs.SetInt("ADPoint", 2); });
        World.PastIntro();
        SelectPlanet(2);
        World.Click("BtnBuyGold");
        Assert.True(UI.mLackGold.gameObject.activeInHierarchy);
        Assert.Equal(499, UserData.I().gold);
        // No closes both the window and its parent object, and the gold stays at 499.
        World.Click("mLackGold/BtnNo");
        Assert.False(UI.mLackGold.gameObject.activeSelf);
        Assert.False(UI.mLackGold.transform.parent.gameObject.activeSelf);
        World.Click("BtnBuyGold");
        World.Click("mLackGold/BtnCloseX");
        Assert.False(UI.mLackGold.gameObject.activeSelf);

        // Turns on to planet 3, which can be bought only with AD points.
        World.Do("drag Btn_ScrollRect 700 500");
        World.Click("BtnBuyAd");
        Assert.True(UI.mLackADPoint.gameObject.activeInHierarchy);
        Assert.Equal(2, UserData.I().ADPoint);
        World.Click("mLackADPoint/BtnNo");
        Assert.False(UI.mLackADPoint.gameObject.activeSelf);
        World.Click("BtnBuyAd");
        World.Click("mLackADPoint/BtnCloseX");
        Assert.False(UI.mLackADPoint.transform.parent.gameObject.activeSelf);
        // Neither failed purchase saved anything: only the planet owned from the first start is
        // listed.
        Assert.Equal(1, PlayerPrefs.GetInt("PlanetCount"));
    }

    [Fact]
    public void PurchaseRulesExactPriceBuysOwnedPlanetsCannotBeBoughtAndADAndGoldArePaidApart()
    {
        // 500 gold is exactly planet 2's price, and 5 AD points are exactly planet 4's price.
        World.Start(() => { PlayerPrefs.SetInt("gold", 500); PlayerPrefs.SetInt("ADPoint", 5); });
        World.PastIntro();
        SelectPlanet(3);
        Assert.False(Sel.BtnBuyGold.gameObject.activeSelf);   // AD points only: gold does not buy it

        World.Do("drag Btn_ScrollRect 700 500");              // planet 4: 1500 gold or 5 AD points
        Assert.True(Sel.BtnBuyGold.gameObject.activeSelf);
        Assert.Equal("5", Sel.t_BuyAd.text);
        World.Click("BtnBuyAd");
        // Paying in AD points takes 5 - 5 = 0 AD points and leaves the gold untouched.
        Assert.Equal(0, PlayerPrefs.GetInt("ADPoint"));
        Assert.Equal("0", Sel.t_ADNum.text);
        Assert.Equal(500, UserData.I().gold);
        Assert.Equal(4, PlayerPrefs.GetInt("getPlanet1"));
        // Once a planet is owned, both price buttons are hidden.
        Assert.False(Sel.BtnBuyGold.gameObject.activeSelf);   // owned: no price shows
        Assert.False(Sel.BtnBuyAd.gameObject.activeSelf);

        // A drag from 500 to 700 turns one planet back; two of these go from planet 4 to planet 2.
        World.Do("drag Btn_ScrollRect 500 700");
        World.Do("drag Btn_ScrollRect 500 700");              // planet 2 at 500 gold
        World.Click("BtnBuyGold");
        // An exact balance is enough: 500 - 500 = 0.
        Assert.Equal(0, UserData.I().gold);
        World.Click("BtnBack");                                // before the animations end
        // Leaving before the animations end still puts the final planet point in the top panel.
        Assert.Equal(UserData.I().PlanetPoint.ToString(), UI.mMainTopPanel.t_PlanetPointValue.text);

        UserData.I().AddGetPlanet(2);                          // a duplicate adds nothing
        // The list keeps purchase order: planet 1 from the first start, then 4, then 2.
        Assert.Equal(new List<int> { 1, 4, 2 }, UserData.I().getPlanet);
        Assert.Equal(3, PlayerPrefs.GetInt("PlanetCount"));
    }

    [Fact]
    public void SavedPlanetsAreReadBackInOrderOnTheNextStart()
    {
        // 3 AD points buy planet 3 exactly, and 500 gold buys planet 2.
        World.Start(() => { PlayerPrefs.SetInt("gold", 500); PlayerPrefs.SetInt("ADPoint", 3); });
        World.PastIntro();
        SelectPlanet(3);
        World.Click("BtnBuyAd");
        World.Do("drag Btn_ScrollRect 500 700");
        World.Click("BtnBuyGold");                             // planet 2

        World.Restart();
        // After a restart the saved keys are read back in purchase order, and the planet point is
        // worked out again from the list.
        Assert.Equal(new List<int> { 1, 3, 2 }, UserData.I().getPlanet);
        Assert.Equal(UserData.I().PlanetPoint.ToString(), UI.mMainTopPanel.t_PlanetPointValue.text);
        World.PastIntro();
        World.Click("BtnSel");
        // The select screen's state text shows three owned planets.
        Assert.Equal(Util.StringTable("STR_UI_PlanetState", 3), Sel.t_PlanetGetNum.text);
    }

    [Fact]
    public void UsingAnOwnedPlanetMakesItCurrentSavesItAndTheHomeShowsIt()
    {
        // Planet 2 is owned through the saved keys, so no purchase is needed before using it.
        World.Start(() => Own(1, 2));
        World.PastIntro();
        SelectPlanet(2);
        World.Click("BtnUse");
        Assert.Equal(2, UserData.I().nowPlanet);
        // Using a planet sets it both in memory and in the saved "nowPlanet" key.
        Assert.Equal(2, PlayerPrefs.GetInt("nowPlanet"));
        Assert.True(Sel.g_BtnUseOK.activeSelf);

        World.Click("BtnBack");
        var p = Planet(2);
        Assert.Equal(Str(p.name), Home.t_PlanetName.text);
        Assert.Equal(Str(p.codeName), Home.t_PlanetCode.text);
        Assert.Equal(AbilityName(p.ability1ID), Home.t_Skill1name.text);
        Assert.Equal(AbilityName(p.ability2ID), Home.t_Skill2name.text);
        // The home shows an instance of mPlanet.mList[1], the entry used here for planet 2; Unity
        // gives instantiated copies the "(Clone)" suffix.
        Assert.Equal(UI.mPlanet.mList[1].name + "(Clone)", Home.t_Planet.GetChild(0).name);
    }

    [Fact]
    public void UsingAnotherPlanetWithABonusAbilityAsksFirstYesClearsItAndNoKeepsAll()
    {
        World.Start(() => Own(1, 2));
        World.PastIntro();
        SelectPlanet(2);
        // Sets a bonus ability directly, the state a purchase in the ready window would leave.
        UserData.I().mBonusAbility = DAbilityInfo.TYPE._AutoFever;
        World.Click("BtnUse");
        Assert.True(UI.mYesNoWin.gameObject.activeInHierarchy);
        Assert.Equal(Str("STR_Msg_SelectAnotherPlanetWhenAddRandomAbility"), UI.mYesNoWin.text_content.text);
        // While a bonus ability is held, Use asks first and changes nothing before an answer.
        Assert.Equal(1, UserData.I().nowPlanet);

        World.Click("mYesNoWin/BtnNo");
        Assert.False(UI.mYesNoWin.gameObject.activeSelf);
        Assert.Equal(1, UserData.I().nowPlanet);
        Assert.Equal(DAbilityInfo.TYPE._AutoFever, UserData.I().mBonusAbility);

        World.Click("BtnUse");
        World.Click("mYesNoWin/BtnYes");
        Assert.Equal(2, UserData.I().nowPlanet);
        // Yes both switches the planet and clears the bonus ability.
        Assert.Equal(DAbilityInfo.TYPE._None, UserData.I().mBonusAbility);

        bool again = false;     // a Yes that asks again keeps the new question's Yes
        // The first Yes runs the callback for question a, which asks question b on the same
        // window; the second Yes must then run b's callback.
        UI.mYesNoWin.Birth("a", () => UI.mYesNoWin.Birth("b", () => again = true));
        World.Click("mYesNoWin/BtnYes");
        World.Click("mYesNoWin/BtnYes");
        Assert.True(again);
    }

    [Fact]
    public void ReadyWindowBuysARandomBonusAbilityShowsItAfterTheAnimationAndItLastsOneGame()
    {
        // 1000 gold covers one 300 gold draw, leaving 700.
        World.Start(() => PlayerPrefs.SetInt("gold", 1000));
        World.PastIntro();
        World.Click("g_MainHome/BtnStart");
        var ready = UI.mReadyWin;
        Assert.Equal("300", ready.t_BuySkillGold.text);
        // The guide button stays hidden until a drawn ability has been revealed.
        Assert.False(ready.BtnGuide.gameObject.activeSelf);
        World.Click("mReadyWin/BtnBuySkill");
        var bonus = (int)UserData.I().mBonusAbility;
        Assert.Equal("700", UI.mMainTopPanel.t_GoldValue.text);
        Assert.InRange(bonus, 3, 10);                          // planet 1 has abilities 1 and 2
        // While the draw animation plays, the name shows a default placeholder string, not the
        // drawn ability.
        Assert.Equal(Str("STR_UI_DefaultRandomAbilityName"), ready.t_Skillname.text);

        // After a second the real name and icon appear, and the guide button opens an explanation
        // of that ability.
        World.Wait(1);
        Assert.Equal(AbilityName(bonus), ready.t_Skillname.text);
        Assert.Same(UI.s_skillIcon[bonus], ready.i_Icon.sprite);
        Assert.True(ready.i_Icon.gameObject.activeInHierarchy);
        Assert.True(ready.BtnGuide.gameObject.activeSelf);
        World.Click("g_PurchaseBox/BtnGuide");
        Assert.True(UI.mExplainSkill.gameObject.activeSelf);
        Assert.Equal(AbilityName(bonus), UI.mExplainSkill.t_Title.text);
        Assert.Equal(Str(Ability(bonus).description), UI.mExplainSkill.t_Explain.text);
        World.Click("mExplainSkill/BtnCloseX");
        Assert.False(UI.mExplainSkill.gameObject.activeSelf);
        // Closing the explanation leaves the ready window open underneath.
        Assert.True(ready.gameObject.activeInHierarchy);

        World.Click("mReadyWin/BtnStart");
        // Starting a game makes the drawn ability active in the game manager.
        Assert.True(GameManager.I().Ability((DAbilityInfo.TYPE)bonus));
        World.Wait(1);
        World.Click("Btn_Pause");
        World.Click("BtnQuit");
        World.Click("g_ResultWin/BtnExit");
        // After quitting the game and leaving the result, the bonus ability is cleared and no
        // longer active, so it lasts a single game.
        Assert.Equal(DAbilityInfo.TYPE._None, UserData.I().mBonusAbility);
        Assert.False(GameManager.I().Ability((DAbilityInfo.TYPE)bonus));
    }

    [Fact]
    public void RandomAbilityRulesNeverThePlanetsOwnOnePressDuringTheAnimationTakesNothingAndLackGoldOpensOverTheWindow()
    {
        // Planet 2 is made current so that the draws have to leave out its abilities, 3 and 4.
        World.Start(() => { PlayerPrefs.SetInt("gold", 3000); Own(1, 2); PlayerPrefs.SetInt("nowPlanet", 2); });
        World.PastIntro();
        World.Click("g_MainHome/BtnStart");
        var seen = new HashSet<int>();
        // Nine draws at 300 each: after the i-th, gold is 3000 - 300 * (i + 1), and after the
        // ninth 300 is left.
        for (int i = 0; i < 9; i++)
        {
            World.Click("mReadyWin/BtnBuySkill");
            World.Click("mReadyWin/BtnBuySkill");              // still playing: ignored
            Assert.Equal(3000 - 300 * (i + 1), UserData.I().gold);
            seen.Add((int)UserData.I().mBonusAbility);
            // Waits out the reveal animation so the next press counts as a new purchase.
            World.Wait(1);
        }
        Assert.DoesNotContain(3, seen);                        // planet 2's abilities are 3 and 4
        Assert.DoesNotContain(4, seen);
        // This checks only that no draw fell outside 1 to 10 or on the planet's own abilities; it
        // does not require that every other ability appear.
        Assert.All(seen, a => Assert.InRange(a, 1, 10));

        World.Click("mReadyWin/BtnBuySkill");                  // 300 left: buys
        World.Wait(1);
        var last = UserData.I().mBonusAbility;
        World.Click("mReadyWin/BtnBuySkill");                  // 0 left
        Assert.True(UI.mLackGold.gameObject.activeInHierarchy);
        // The lack-gold window opens over the ready window with the shadow panel on, and the
        // failed press leaves the held ability unchanged.
        Assert.True(UI.g_ShadowPanel.activeSelf);
        Assert.Equal(last, UserData.I().mBonusAbility);
        World.Click("mLackGold/BtnNo");
        Assert.False(UI.mLackGold.gameObject.activeSelf);
        // No closes the lack-gold window and leaves the ready window open.
        Assert.True(UI.mReadyWin.gameObject.activeInHierarchy);
    }

    [Fact]
    public void HomeSkillButtonsExplainTheCurrentPlanetsFirstAndSecondAbilityAndXClosesIt()
    {
        // Planet 2 is current, so the skill buttons explain its abilities, 3 and 4.
        World.Start(() => { Own(1, 2); PlayerPrefs.SetInt("nowPlanet", 2); });
        World.PastIntro();
        var p = Planet(2);
        var x = UI.mExplainSkill;
        World.Click("BtnSkill1");
        Assert.True(x.gameObject.activeInHierarchy);
        Assert.Equal(AbilityName(p.ability1ID), x.t_Title.text);
        Assert.Equal(Str(Ability(p.ability1ID).description), x.t_Explain.text);
        Assert.Same(UI.s_skillIcon[p.ability1ID], x.t_Icon.sprite);
        World.Click("mExplainSkill/BtnCloseX");
        Assert.False(x.gameObject.activeSelf);
        // X closes both the explanation window and its parent object.
        Assert.False(x.transform.parent.gameObject.activeSelf);

        World.Click("BtnSkill2");
        Assert.Equal(AbilityName(p.ability2ID), x.t_Title.text);
        Assert.Same(UI.s_skillIcon[p.ability2ID], x.t_Icon.sprite);
    }

    [Fact]
    public void SoundSwitchesTurnMusicAndEffectsOffAndOnAndTheNextStartKeepsThem()
    {
        World.Start();
        World.PastIntro();
        World.Click("BtnOption");
        var o = UI.mOption;
        Assert.True(o.g_BGMBtnON.activeInHierarchy);
        // Music plays as soon as the home shows, with the music switch on.
        Assert.True(BgmPlaying());
        // Clicking the ON objects switches each sound off, and the state is saved as the strings
        // "False".
        World.Click("g_BGMBtnON");
        World.Click("g_EffBtnON");
        Assert.False(BgmPlaying());
        Assert.True(o.g_EffBtnOFF.activeSelf);
        Assert.Equal("False", PlayerPrefs.GetString("b_Sound_BGM"));
        Assert.Equal("False", PlayerPrefs.GetString("b_Sound_EFF"));
        // The wait comes first, so any source still playing at the later check would have come
        // from the close click.
        World.Wait(0.6f);
        World.Click("mOption/BtnClose");                      // its click sound stays silent
        Assert.False(o.gameObject.activeSelf);
        Assert.DoesNotContain(SoundManager.I().GetComponentsInChildren<AudioSource>(), a => a.isPlaying);

        World.Restart();
        // After a restart the saved switches are read back: effects stay off and no music starts.
        Assert.False(SoundManager.I().b_Sound_EFF);
        World.Wait(0.1f);
        Assert.False(BgmPlaying());
        World.PastIntro();
        World.Click("BtnOption");
        Assert.True(UI.mOption.g_EffBtnOFF.activeSelf);
        // Clicking the OFF objects turns both sounds back on, and "True" is saved.
        World.Click("g_BGMBtnOFF");
        World.Click("g_EffBtnOFF");
        Assert.True(BgmPlaying());
        Assert.Equal("True", PlayerPrefs.GetString("b_Sound_EFF"));
        World.Click("mOption/BtnCloseX");
        Assert.False(UI.mOption.gameObject.activeSelf);
    }

    [Fact]
    public void ChoosingTheOtherLanguageAsksAndYesSavesItAndReloadsTheSceneInThatLanguage()
    {
        World.Start();
        World.PastIntro();
        World.Click("BtnOption");
        // Choosing the other language only opens a confirmation; No and X both close it and leave
        // English in place.
        World.Click("Img_kor");
        Assert.True(UI.mOption.g_ChangeLan.activeSelf);
        World.Click("BtnChangeLan_No");
        Assert.False(UI.mOption.g_ChangeLan.activeSelf);
        World.Click("Img_kor");
        World.Click("BtnChangeLanCloseX");
        Assert.False(UI.mOption.g_ChangeLan.activeSelf);
        Assert.Equal(DataManager.LANGUAGE._ENG, DataManager.I().mLANGUAGE);

        World.Click("Img_kor");
        World.Click("BtnChangeLan_Yes");
        // Yes saves the language as the integer value of _KOR.
        Assert.Equal((int)DataManager.LANGUAGE._KOR, PlayerPrefs.GetInt("LANGUAGE"));
        // Gives the scene time to reload before the texts are checked.
        World.Wait(0.2f);
        // Each string table entry keeps a column per language, so the Korean expectations are read
        // straight from the kor column.
        var dt = DataManager.I().mDStringTable.dataDic;
        var p = Planet(1);
        Assert.Equal(dt[p.name].kor, Home.t_PlanetName.text);
        Assert.Equal(dt[p.codeName].kor, Home.t_PlanetCode.text);
        Assert.Equal(dt[Ability(p.ability1ID).name].kor, Home.t_Skill1name.text);
        Assert.Equal(dt["STR_UI_Option"].kor, UI.mMainTopPanel.BtnOption.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal(dt["STR_UI_SelectPlanet"].kor, Home.BtnSel.GetComponentInChildren<UnityEngine.UI.Text>().text);

        World.Restart();
        // The saved language holds across a restart.
        Assert.Equal(dt[p.name].kor, Home.t_PlanetName.text);
    }

    [Fact]
    public void BackOnTheHomeAsksToQuitAgainClosesThatAndOnTheSelectScreenReturnsHome()
    {
        World.Start();
        World.PastIntro();
        // On the home, the back key opens the quit window and a second press closes it; on the
        // select screen it returns home.
        World.Back();
        Assert.True(UI.mGameQuit.gameObject.activeInHierarchy);
        World.Back();
        Assert.False(UI.mGameQuit.gameObject.activeSelf);
        World.Click("BtnSel");
        World.Back();
        Assert.True(UI.g_MainHome.activeSelf);
        Assert.False(UI.g_MainSelect.activeSelf);
    }

    [Fact]
    public void BackKeyClosesOneWindowAPressInUIManagersOrder()
    {
        World.Start();
        World.PastIntro();
        World.Click("BtnSel");
        // The expected closing order, one window per back press, from the first closed to the
        // last.
        var order = new GameObject[] {
            UI.mYesNoWin.gameObject, UI.mOption.g_ChangeLan, UI.mOption.gameObject, UI.mExplainSkill.gameObject,
            UI.mGetGoldAD.gameObject, UI.mLackADPoint.gameObject, UI.mLackGold.gameObject, UI.mGameQuit.gameObject,
            UI.mScoreStartWin.gameObject, UI.mReadyWin.gameObject, UI.mReadyADWin.gameObject };
        // The windows are opened in reverse of that order so that each one is open when its turn
        // comes.
        UI.mReadyADWin.Init();
        UI.mReadyWin.Init();
        UI.mScoreStartWin.Birth(null, null);
        UI.mGameQuit.gameObject.SetActive(true);              // as the home's back does
        UI.mLackGold.Init();
        UI.mLackADPoint.Init();
        UI.mGetGoldAD.Init();
        UI.mExplainSkill.Init(1, 0);
        UI.mOption.Init();
        // Lets the option window finish opening before its language image is clicked.
        World.Wait(0.1f);
        // Opens the language confirmation inside the option window.
        World.Click("Img_kor");
        // A question whose Yes would set the gold to 1, so a gold of 0 afterwards shows that back
        // answered No.
        UI.mYesNoWin.Birth("?", () => UserData.I().gold = 1);
        foreach (var w in order)
        {
            // The window's name is passed as the assertion message, so a failure shows which
            // window was out of order.
            Assert.True(w.activeSelf, w.name);
            World.Back();
            Assert.False(w.activeSelf, w.name);
            Assert.True(UI.g_MainSelect.activeSelf);           // the screen behind stays
        }
        Assert.Equal(0, UserData.I().gold);                    // back on a question is No
        // Back on the language confirmation also leaves the language unchanged.
        Assert.Equal(DataManager.LANGUAGE._ENG, DataManager.I().mLANGUAGE);
    }

    [Fact]
    public void TheTapThatEndsTheIntroFadesInTheCanvasHiddenWindowsTooAndOnlyAlphaSetsItsTextsAlpha()
    {
        World.Start();
        // Passing true finds a Text even under the hidden option window, so the fade is checked on
        // a window that is not shown.
        var hidden = UI.mOption.GetComponentInChildren<UnityEngine.UI.Text>(true);
        World.PastIntro();
        // Just after the intro tap the text is still mostly clear, and 1.5 seconds later it is
        // fully opaque.
        Assert.True(hidden.color.a < 0.5f);
        World.Wait(1.5f);
        Assert.Equal(1f, hidden.color.a, 3);

        var text = new GameObject("OnlyAlpha", typeof(RectTransform)).AddComponent<UnityEngine.UI.Text>();
        var only = text.gameObject.AddComponent<OnlyAlpha>();
        // A frame is run before alpha is set, so the new component has started.
        World.Wait(0.1f);
        only.alpha = 0.5f;
        World.Wait(0.1f);
        // The OnlyAlpha value is copied into the Text color's alpha.
        Assert.Equal(0.5f, text.color.a);
    }

    [Fact]
    public void QuitYesEndsThePlayerNoAndXCloseItAndMoreGamesOpensItsAddress()
    {
        World.Start();
        // The OpenURL call is expected in the console output, so standard output is captured
        // around the click and then restored.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        World.Click("Btn_MoreGames");
        Console.SetOut(console);
        Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=", output.ToString());
        Assert.True(UI.g_GUI3.activeSelf);                     // the intro stays

        World.PastIntro();
        World.Click("BtnBack");
        World.Click("mGameQuit/BtnNo");
        Assert.False(UI.mGameQuit.gameObject.activeSelf);
        World.Click("BtnBack");
        World.Click("mGameQuit/BtnCloseX");
        Assert.False(UI.mGameQuit.gameObject.activeSelf);

        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed right after the quit, so it cannot fire in later tests.
        Application.quitting += onQuit;
        World.Click("BtnBack");
        World.Click("mGameQuit/BtnYes");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
