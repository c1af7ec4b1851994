/*
 * Top bar of the main screens: it shows the player's gold, refreshed on every enable, and opens
 * the gold-for-ad popup and the options window; its back button gets its handler from the panel
 * that uses it, such as the home panel.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class MainTopPanel : MonoBehaviour
{
    public Button BtnBack;

    public Animator Ani__PlanetPoint;
    public Text t_AddPlanetPoint;
    public Text t_PlanetPointValue;

    public Text t_GoldValue;
    public Button BtnRecharge;
    public Button BtnOption;

    void Start()
    {
        BtnRecharge.onClick.AddListener(delegate {
            UIManager.I().mGetGoldAD.Init();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnOption.onClick.AddListener(delegate {
            UIManager.I().mOption.Init();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
    }

    void Update()
    {
       
    }

    void OnEnable()
    {
        t_GoldValue.text = UserData.I().gold.ToString("N0");
    }

    /// <summary>
    /// Adds the ad gold reward to the player's gold and refreshes the label in one step.
    /// </summary>
    void Reward()
    {
        UserData.I().gold += (int)DataManager.I().mDEnvironment["rewardGoldWhenWatchAd"];
        t_GoldValue.text = UserData.I().gold.ToString("N0");
    }
}
