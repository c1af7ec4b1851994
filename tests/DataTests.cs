/*
 * Checks what DataManager holds after World.Start: the sizes of its tables, lookups of missing
 * keys, and how Util.StringTable fills markers. It also checks how the language is picked: a saved
 * LANGUAGE key wins, otherwise the system locale from LANG is used and then saved.
 */
using System;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void LoadFillsTheSixTablesAndTheLanguageFollowsTheSavedKeyElseTheSystem()
    {
        World.Start();
        var d = DataManager.I();
        Assert.Equal(DataManager.LANGUAGE._ENG, d.mLANGUAGE);
        Assert.Equal(11, d.mDAbilityInfo.mData.Count);
        // The combo table has one row per combo up to the environment's
        // maxComboWhenCalculatePoint.
        Assert.Equal((int)d.mDEnvironment["maxComboWhenCalculatePoint"], d.mDComboPointInfo.mData.Count);
        Assert.Equal(26, d.mDEnvironment.mData.Count);
        Assert.Equal(0, d.mDPlanetInfo[1].needGold);
        Assert.True(d.mDWaveInfo.mData.Count >= 11);
        Assert.Equal("Aqua", d.mDStringTable[d.mDPlanetInfo[1].name]);

        World.Start(() => PlayerPrefs.SetInt("LANGUAGE", (int)DataManager.LANGUAGE._KOR));
        Assert.Equal(DataManager.LANGUAGE._KOR, DataManager.I().mLANGUAGE);

        // LANG is restored to en_US.UTF-8 in finally, even when an assert fails, so later starts
        // without a saved key pick English again.
        Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
        try
        {
            World.Start();
            Assert.Equal(DataManager.LANGUAGE._KOR, DataManager.I().mLANGUAGE);
            Assert.Equal((int)DataManager.LANGUAGE._KOR, PlayerPrefs.GetInt("LANGUAGE", -1));
        }
        finally { Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8"); }
    }

    [Fact]
    public void LookupsOfMissingKeysAnswerMinusOneOrNullAndStringTableFillsMarkersInOrder()
    {
        World.Start();
        var d = DataManager.I();
        // A missing environment key gives -1, while the other tables give null for an unknown key
        // or index, including the _End marker.
        Assert.Equal(-1, d.mDEnvironment["noSuchKey"]);
        Assert.Null(d.mDAbilityInfo[99]);
        Assert.Null(d.mDAbilityInfo[DAbilityInfo.TYPE._End]);
        Assert.Null(d.mDComboPointInfo[0]);
        Assert.Null(d.mDPlanetInfo[0]);
        Assert.Null(d.mDWaveInfo[-1]);
        Assert.Null(d.mDStringTable["STR_NoSuchString"]);

        string eng = Util.StringTable("STR_JumpPlay_WaveAndPoint", 7, 4000);
        // Either formatting of 4000 is accepted; the check is that the first argument, 7, lands
        // before the second and no marker is left.
        Assert.True(eng.IndexOf("7") < eng.IndexOf("4,000") || eng.IndexOf("7") < eng.IndexOf("4000"));
        Assert.DoesNotContain("{", eng);
        d.mLANGUAGE = DataManager.LANGUAGE._KOR;
        string kor = Util.StringTable("STR_UI_PlanetState", 3);
        // In Korean, the table's kor text with {0} replaced by 3 is exactly what is returned.
        Assert.Equal(d.mDStringTable.dataDic["STR_UI_PlanetState"].kor.Replace("{0}", "3"), kor);
    }
}
