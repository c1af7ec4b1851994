/*
 * Popup shown when the player lacks ad points: watching a rewarded video adds one point, updates
 * the count on the select panel and closes the popup, while the other two buttons just close it.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class LackADPoint : MonoBehaviour
{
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

    /// <summary>
    /// Shows the parent container as well as the popup; Close hides both again.
    /// </summary>
    public void Init()
    {
        this.transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    void Close()
    {
        this.transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    void Reward()
    {
        // Runs as the rewarded video's callback.
        UserData.I().ADPoint++;
        UIManager.I().g_MainSelect.GetComponent<SelectPanel>().t_ADNum.text = UserData.I().ADPoint.ToString("N0");

        Close();
    }
}
