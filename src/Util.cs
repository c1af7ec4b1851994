/*
 * Static helpers for time text, a shared StringBuilder, restarting animations, changing layers
 * recursively and filling placeholders in strings from DataManager's string table. StringTable
 * clears and reuses the single builder from SB, so anything else holding that builder sees it
 * emptied.
 */
using UnityEngine;
using System.Text;

public static class Util
{

    static StringBuilder sb;

    /// <summary>
    /// Shows seconds and hundredths only and drops the minutes; for example, 75.25 gives 15 seconds
    /// and 25 hundredths, "15:25".
    /// </summary>
    public static string TimeViewSS(float t)
    {
        int sec0 = (int)t % 60;
        int ss = (int)((t % 1) * 100);
        string sec0s = (sec0 >= 10) ? "" + sec0 : "0" + sec0;
        string sss = (ss >= 10) ? "" + ss : "0" + ss;
        return sec0s + ":" + sss;
    }

    /// <summary>
    /// Shows minutes and whole seconds; for example, 125.7 gives "02:05".
    /// </summary>
    public static string TimeViewS(float t)
    {
        int min = (int)t / 60;
        int sec0 = (int)t % 60;
        string mins = (min >= 10) ? "" + min : "0" + min;
        string sec0s = (sec0 >= 10) ? "" + sec0 : "0" + sec0;
        return mins + ":" + sec0s;
    }

    public static StringBuilder SB()
    {
        if (sb == null)
        {
            sb = new StringBuilder();
        }
        return sb;
    }

    public static void forciblyPlay(GameObject g, string aniname)
    {
        g.GetComponent<Animator>().enabled = true;
        // If the state is already the current one, PlayInFixedTime replays it from time zero;
        // otherwise Play switches to it.
        if (g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(aniname))
        {
            g.GetComponent<Animator>().PlayInFixedTime(aniname, 0, 0);
        }
        else
        {
            g.GetComponent<Animator>().Play(aniname);
        }
    }

    public static void Change_layer(GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Change_layer(go.transform.GetChild(i).gameObject, layer);
        }
    }

    public static string StringTable(string stringID, params object[] args)
    {
        string str = DataManager.I().mDStringTable[stringID];

        string[] splitWords = { "{0}", "{1}", "{2}", "{3}", "{4}", "{5}", "{6}", "{7}", "{8}", "{9}"};
        // The args are inserted in the order the markers appear, not by the marker's number; for
        // example, "Get {0} coins" with 30 splits into "Get " and " coins" and gives "Get 30
        // coins". There must be at least as many args as markers.
        string[] sts = str.Split(splitWords, System.StringSplitOptions.None);

        SB().Length = 0;
        for (int i = 0; i < sts.Length - 1; i++)
        {
            SB().Append(sts[i]);
            SB().Append(args[i]);
        }
        SB().Append(sts[sts.Length - 1]);
        return SB().ToString();
    }
}
