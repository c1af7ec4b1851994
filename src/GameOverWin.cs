/*
 * Counts down a continue offer once the player has lost every heart, letting them watch a rewarded
 * ad to keep playing or move on to the result window. b_oneOpen flips on each enable, so one game
 * over shows the offer and the next enable goes straight to results. ReStart runs as the ad
 * callback, resumes play with one heart and marks rebirth as already used.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameOverWin : MonoBehaviour
{
    public Text t_CountNum;

    public Button BtnYes;
    public Button BtnNo;

    public bool b_oneOpen;

    int count = 8;

    float countTime;

    bool b_Counting;

    // Start is called before the first frame update
    void Start()
    {
        BtnYes.onClick.AddListener(delegate ()
        {
            AdControll.I().RewardBasedVideoShow(ReStart);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnNo.onClick.AddListener(delegate ()
        {
            GoResult();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
    }

    private void OnEnable()
    {
        if(b_oneOpen)
        { 
            b_oneOpen = false;
            GoResult();
        }
        else
        {
            b_oneOpen = true;
            // The visible count starts at 10 and drops by one per whole second of Update time, so
            // it reaches 0 and opens results after about ten seconds.
            count = 10;
            b_Counting = true;
            t_CountNum.text = count.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(b_Counting)
        {
            countTime += Time.deltaTime;
            if(countTime >= 1)
            {
                countTime = 0;
                count--;
                t_CountNum.text = count.ToString();

                if(count == 0)
                {
                    GoResult();
                    b_Counting = false;
                }
            }
        }
    }

    void GoResult()
    {
        gameObject.SetActive(false);
        UIManager.I().g_ResultWin.SetActive(true);
    }

    void ReStart()
    {
        gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);

        gameObject.SetActive(false);
        GameManager.I().ReStart();
        GameManager.I().nowHeart = 1;
        UIManager.I().SetHeart(GameManager.I().nowHeart);

        // Setting b_Rebirth keeps the Rebirth ability in Meteor.Break from granting another heart
        // during this continued run.
        GameManager.I().b_Rebirth = true;
        UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DataManager.I().mDStringTable["STR_Notice_ContinuousPlay"]);
    }

    void ReStart1()
    {

    }
}
