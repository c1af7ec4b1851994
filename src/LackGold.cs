/*
 * Popup that trades a rewarded video for gold. Init shows the amount from the environment table's
 * rewardGoldWhenWatchAd entry, and the ad callback adds that same amount to the player's gold,
 * refreshes the top panel's gold label and closes.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class LackGold : MonoBehaviour
{
    public Text t_GetPrice;
    public Button BtnViewAD;
    public Button BtnNo;
    public Button BtnCloseX;

    void Start()
    {
        BtnViewAD.onClick.AddListener(delegate {
            AdControll.I().RewardBasedVideoShow(Reward);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnNo.onClick.AddListener(delegate {
            Close();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);

        });

        BtnCloseX.onClick.AddListener(delegate {
            Close();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);

        });
    }

    void Update()
    {

    }

    public void Init()
    {
        t_GetPrice.text = ((int)DataManager.I().mDEnvironment["rewardGoldWhenWatchAd"]).ToString("N0");
        this.transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    void Close()
    {
        // While a ready window is open, only the shadow panel and this popup are hidden and the
        // parent container stays active; otherwise the parent is hidden as well.
        if (UIManager.I().mReadyWin.gameObject.activeSelf
            || UIManager.I().mReadyADWin.gameObject.activeSelf)
        {
            UIManager.I().g_ShadowPanel.SetActive(false);
            gameObject.SetActive(false);
        }
        else
        {
            this.transform.parent.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    void Reward()
    {
        // The environment value is cast to int here and in Init, so the shown price and the
        // granted gold match, e.g. 500 shown and 500 added.
        UserData.I().gold += (int)DataManager.I().mDEnvironment["rewardGoldWhenWatchAd"];
        UIManager.I().mMainTopPanel.t_GoldValue.text = UserData.I().gold.ToString("N0");

        Close();
    }
}
