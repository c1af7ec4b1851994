/*
 * Offers gold for watching a rewarded ad. Init shows the reward amount and opens the panel with
 * its parent. The view button asks the ad controller to play a video with Reward as the callback,
 * and No or the close button simply hide both objects.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GetGoldAD : MonoBehaviour
{
    public Text t_GetPrice;

    public Button BtnViewAD;
    public Button BtnNo;
    public Button BtnCloseX;

    // Start is called before the first frame update
    void Start()
    {
        BtnViewAD.onClick.AddListener(delegate ()
        {
            AdControll.I().RewardBasedVideoShow(Reward);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnNo.onClick.AddListener(delegate ()
        {
            Close();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
        BtnCloseX.onClick.AddListener(delegate ()
        {
            Close();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init()
    {
        // The environment value is truncated to an int and formatted with N0, so 1500.7 shows as
        // 1,500 in an English culture.
        t_GetPrice.text = ((int)(DataManager.I().mDEnvironment["rewardGoldWhenWatchAd"])).ToString("N0");
        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    void Close()
    {
        transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    void Reward()
    {
        // Grants the same truncated value that Init displayed, so the amount shown and the amount
        // given match.
        UserData.I().gold += (int)(DataManager.I().mDEnvironment["rewardGoldWhenWatchAd"]);
        UIManager.I().mMainTopPanel.t_GoldValue.text = UserData.I().gold.ToString("N0");
        Close();
    }
}
