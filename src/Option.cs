/*
 * Options window: sound toggles turn background music and effect sounds on or off and save each
 * choice to PlayerPrefs. A language choice goes through a confirm dialog that stores the language
 * and reloads the main scene, and the ad settings button hands off to AdControll. Each sound
 * setting has an ON and an OFF object, of which UIDraw shows one, so clicking the visible one
 * flips the setting and redraws. Init shows the window and calls UIDraw so the buttons match the
 * current settings.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class Option : MonoBehaviour
{
    public GameObject g_BGMBtnOFF;
    public GameObject g_BGMBtnON;

    public GameObject g_EffBtnOFF;
    public GameObject g_EffBtnON;

    public Image Img_kor;
    public Image Img_eng;

    public Sprite LanOn;
    public Sprite LanOff;

    public Button BtnADSetting;

    public Button BtnClose;
    public Button BtnCloseX;

    public GameObject g_ChangeLan;
    public Button BtnChangeLan_Yes;
    public Button BtnChangeLan_No;
    public Button BtnChangeLanCloseX;

    /// <summary>
    /// Language picked by the last flag tap, kept until the confirm dialog's Yes applies it.
    /// </summary>
    bool b_kor = true;

    void Start()
    {
        BtnADSetting.onClick.AddListener(delegate {
            AdControll.I().ADSetting();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });


        g_BGMBtnOFF.GetComponentInChildren<Button>().onClick.AddListener(delegate {
            SoundManager.I().b_Sound_BGM = true;
            UIDraw();

            SoundManager.I().Play(SoundManager.Sound._ui_basic);
            // Turning music on restarts the main background track at once.
            SoundManager.I().Play(SoundManager.Sound._BGM_main, true);
            // Stored as the bool's string form, True or False.
            PlayerPrefs.SetString("b_Sound_BGM", SoundManager.I().b_Sound_BGM.ToString());
            PlayerPrefs.Save();
        });

        g_BGMBtnON.GetComponentInChildren<Button>().onClick.AddListener(delegate {
            SoundManager.I().b_Sound_BGM = false;
            UIDraw();

            SoundManager.I().Stop(true);
            PlayerPrefs.SetString("b_Sound_BGM", SoundManager.I().b_Sound_BGM.ToString());
            PlayerPrefs.Save();
        });

        g_EffBtnOFF.GetComponentInChildren<Button>().onClick.AddListener(delegate {
            SoundManager.I().b_Sound_EFF = true;
            UIDraw();

            SoundManager.I().Play(SoundManager.Sound._ui_basic);
            PlayerPrefs.SetString("b_Sound_EFF", SoundManager.I().b_Sound_EFF.ToString());
            PlayerPrefs.Save();
        });

        g_EffBtnON.GetComponentInChildren<Button>().onClick.AddListener(delegate {
            SoundManager.I().b_Sound_EFF = false;
            UIDraw();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
            PlayerPrefs.SetString("b_Sound_EFF", SoundManager.I().b_Sound_EFF.ToString());
            PlayerPrefs.Save();
        });

        Img_kor.GetComponent<Button>().onClick.AddListener(delegate {
            b_kor = true;
            g_ChangeLan.SetActive(true);
            UIManager.I().ShadowPanelView(g_ChangeLan);
            // Later siblings draw on top in a Unity UI canvas, so the shadow goes right after the
            // options window and the dialog right after the shadow, leaving the dialog above the
            // dimmed options.
            UIManager.I().g_ShadowPanel.transform.SetSiblingIndex(this.transform.GetSiblingIndex() + 1);
            g_ChangeLan.transform.SetSiblingIndex(UIManager.I().g_ShadowPanel.transform.GetSiblingIndex() + 1);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
        Img_eng.GetComponent<Button>().onClick.AddListener(delegate {
            b_kor = false;
            g_ChangeLan.SetActive(true);
            UIManager.I().ShadowPanelView(g_ChangeLan);
            UIManager.I().g_ShadowPanel.transform.SetSiblingIndex(this.transform.GetSiblingIndex() + 1);
            g_ChangeLan.transform.SetSiblingIndex(UIManager.I().g_ShadowPanel.transform.GetSiblingIndex() + 1);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnChangeLan_Yes.onClick.AddListener(delegate {
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
            if (b_kor)
            {
                DataManager.I().mLANGUAGE = DataManager.LANGUAGE._KOR;
            }
            else
            {
                DataManager.I().mLANGUAGE = DataManager.LANGUAGE._ENG;
            }

            g_ChangeLan.SetActive(false);
            UIManager.I().g_ShadowPanel.SetActive(false);
            // The enum is stored as its int value under the LANGUAGE key.
            PlayerPrefs.SetInt("LANGUAGE", (int)DataManager.I().mLANGUAGE);
            PlayerPrefs.Save();

            // Invoke finds GoMain by name, so renaming that method breaks the reload; the scene
            // loads 0.1 seconds after this handler returns.
            Invoke("GoMain", 0.1f);
        });
        BtnChangeLan_No.onClick.AddListener(delegate {
            g_ChangeLan.SetActive(false);
            UIManager.I().g_ShadowPanel.SetActive(false);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
        BtnChangeLanCloseX.onClick.AddListener(delegate {
            g_ChangeLan.SetActive(false);
            UIManager.I().g_ShadowPanel.SetActive(false);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnClose.onClick.AddListener(delegate {
            Close();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnCloseX.onClick.AddListener(delegate {
            Close();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
    }

    void Close()
    {
        this.transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    void Update()
    {
       
    }

    public void Init()
    {
        this.transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        UIDraw();
    }

    void UIDraw()
    {
        g_BGMBtnON.SetActive(SoundManager.I().b_Sound_BGM);
        g_BGMBtnOFF.SetActive(!SoundManager.I().b_Sound_BGM);

        g_EffBtnON.SetActive(SoundManager.I().b_Sound_EFF);
        g_EffBtnOFF.SetActive(!SoundManager.I().b_Sound_EFF);

        if (DataManager.I().mLANGUAGE == DataManager.LANGUAGE._KOR)
        {
            LanOnOff(Img_kor, true);
            LanOnOff(Img_eng, false);
        }
        else
        {
            LanOnOff(Img_kor, false);
            LanOnOff(Img_eng, true);
        }
    }

    /// <summary>
    /// The image's first child must carry a Text; the selected flag gets the LanOn sprite and a
    /// solid fill with white text, the other LanOff with a translucent fill and tinted text.
    /// </summary>
    void LanOnOff(Image img, bool b_On)
    {
        Color myColor;
        if (b_On)
        {
            img.sprite = LanOn;

            ColorUtility.TryParseHtmlString("#35BBF2FF", out myColor);
            img.color = myColor;

            ColorUtility.TryParseHtmlString("#FFFFFFFF", out myColor);
            img.transform.GetChild(0).GetComponent<Text>().color = myColor;
        }
        else
        {
            img.sprite = LanOff;

            ColorUtility.TryParseHtmlString("#5544A3B4", out myColor);
            img.color = myColor;

            ColorUtility.TryParseHtmlString("#5E50B6FF", out myColor);
            img.transform.GetChild(0).GetComponent<Text>().color = myColor;
        }
    }

    void GoMain()
    {
        SceneManager.LoadScene("main");
    }
}
