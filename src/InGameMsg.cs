/*
 * Shows short notices (heart loss, next wave, triggered ability) as pooled text objects stacked in
 * a column under this object. Birth resolves the text from the string table and places the new
 * entry below the others, and Update slides entries toward their slots. Each entry returns to the
 * pool once its animation stops, with at most ten kept at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameMsg : MonoBehaviour
{

    public enum TYPE
    {
        _HeartBreak,
        _NextWave,
        _ActiveSkill
    }

    public GameObject g_Text;
    /// <summary>
    /// Entry order sets the on-screen slot, since the target height of each entry is computed from
    /// its index.
    /// </summary>
    List<RectTransform> msgList = new List<RectTransform>();
    public float startY = 140;
    public float startTerm = -70;

    public void Birth(TYPE mTYPE, DAbilityInfo.TYPE ability = DAbilityInfo.TYPE._None)
    {
        string g = null;
        if (mTYPE == TYPE._HeartBreak)
        {
            g = DataManager.I().mDStringTable["STR_Notice_HeartBreak"];
        }
        else if (mTYPE == TYPE._NextWave)
        {
            g = DataManager.I().mDStringTable["STR_Notice_NextWave"];
        }
        else
        {
            // Fills the ability notice template with the ability's localized name.
            g = Util.StringTable("STR_Notice_ActionAbility", DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[ability].name]);
        }
        Birth(mTYPE, g);
    }

    public void Birth(TYPE mTYPE, string s)
    {
        GameObject gg = ObjectPool.I().PoolOn("InGameMsg", g_Text, 3);
        Text g = gg.GetComponent<Text>();
        g.text = s;
        gg.GetComponent<Animation>().Stop();
        gg.GetComponent<Animation>().Play();
        msgList.Add(gg.GetComponent<RectTransform>());
        gg.transform.SetParent(transform);
        gg.transform.localScale = Vector3.one;
        if(msgList.Count == 1)
            msgList[msgList.Count - 1].anchoredPosition = new Vector2(0, startY);
        else
            msgList[msgList.Count - 1].anchoredPosition = new Vector2(0, startTerm * (msgList.Count - 1) + startY);

        // Reaching ten entries drops the oldest at once.
        if(msgList.Count >= 10)
        {
            msgList[0].GetComponent<Animation>().Stop();
            ObjectPool.I().PoolOff(msgList[0].gameObject.name, msgList[0].gameObject);
            msgList[0].gameObject.SetActive(false);
            msgList.RemoveAt(0);
        }
        SoundManager.I().Play(SoundManager.Sound._game_notice);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < msgList.Count; ++i)
        {
            // When an earlier entry leaves, later ones get a higher target and move up by
            // Time.time per frame, a step that grows the longer the app runs; when not below the
            // target, they snap to it.
            if(msgList[i].anchoredPosition.y < startTerm * i + startY)
            {
                msgList[i].anchoredPosition += new Vector2(0, 1 * Time.time);
            }
            else
                msgList[i].anchoredPosition = new Vector2(0, startTerm * i + startY);
            msgList[i].anchoredPosition3D = new Vector3(msgList[i].anchoredPosition3D.x, msgList[i].anchoredPosition3D.y, 0);
            if(msgList[i].GetComponent<Animation>().isPlaying == false)
            {
                // Resets the position before pooling so a reused text starts at the top slot.
                msgList[i].anchoredPosition = new Vector2(0, startY);
                ObjectPool.I().PoolOff(msgList[i].gameObject.name, msgList[i].gameObject);
                msgList[i].gameObject.SetActive(false);
                msgList.RemoveAt(i);
                // Steps back so the entry shifted into this index is not skipped.
                --i;
            }
        }
    }
}
