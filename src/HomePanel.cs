/*
 * Drives the home screen: its buttons open the planet select screen, a ready window, an ad-funded
 * run, the leaderboard and skill explanations, all through the UIManager, SoundManager,
 * DataManager and UserData singletons. Each time the panel is enabled it refreshes the planet and
 * best score labels and rebinds the top panel's back button. It rebuilds the planet model and
 * skill texts only when the current planet differs from the cached one. Update first waits for the
 * intro camera animation and a tap to leave the intro, then every frame rewrites the best score
 * text so the number fades with the label's alpha.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class HomePanel : MonoBehaviour
{
    public Button BtnRanking;

    public Text t_BestScore;

    public Button BtnSel;
    public Text t_PlanetCode;
    public Text t_PlanetName;
    public Button BtnStart;
    public Button BtnSpeechBubble;

    public GameObject GUI2;
    public Transform t_Planet;
    public GameObject RotationDeco;

    public Image i_skill1Icon;
    public Text t_Skill1name;
    public Text t_Skill1Explain;
    public Button BtnSkill1;    public Image i_skill2Icon;
    public Text t_Skill2name;
    public Text t_Skill2Explain;
    public Button BtnSkill2;

    /// <summary>
    /// Planet shown the last time the panel was enabled; -1 makes the first OnEnable build the
    /// model and skill texts.
    /// </summary>
    int prePlanet = -1;

    void Start()
    {
        BtnSel.onClick.AddListener(delegate {
            UIManager.I().g_MainHome.SetActive(false);
            UIManager.I().g_MainSelect.SetActive(true);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnStart.onClick.AddListener(delegate {

            // The wave entry at the player's highest wave decides which ready window opens: a
            // jumpPlayLevel of zero gives the plain one, any other value the ad variant.
            if (DataManager.I().mDWaveInfo[UserData.I().maxWave].jumpPlayLevel == 0)
                UIManager.I().mReadyWin.Init();
            else
                UIManager.I().mReadyADWin.Init();
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
            UIManager.I().Ani_intro_background.gameObject.SetActive(false);
        });

        BtnSpeechBubble.onClick.AddListener(delegate {
            UIManager.I().mScoreStartWin.Birth(SpeechBubble);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });  

        BtnRanking.onClick.AddListener(delegate {
            // When not yet signed in, the score report runs inside the authentication callback, so
            // it starts only after sign-in finishes; the leaderboard UI opens only when the report
            // succeeds.
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) => {
                    // report score
                    Social.ReportScore(UserData.I().bestScore, GPGSIds.leaderboard_best_score
                        , (bool result) => {
                            if (result)
                            {
                                Debug.Log("Successfully reported achievement progress");
                                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_best_score);
                            }
                            else
                            {
                                Debug.Log("Failed to report achievement");
                            }
                        });
                });
            }
            else
            {
                 // Already signed in: the same report-then-show sequence runs directly.
                 Social.ReportScore(UserData.I().bestScore, GPGSIds.leaderboard_best_score
                        , (bool result) => {
                            if (result)
                            {
                                Debug.Log("Successfully reported achievement progress");
                                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_best_score);
                            }
                            else
                            {
                                Debug.Log("Failed to report achievement");
                            }
                        });
            }
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnSkill1.onClick.AddListener(delegate {
            // The second argument picks the skill slot for the current planet, 0 for the first and
            // 1 for the second.
            UIManager.I().mExplainSkill.Init(UserData.I().nowPlanet, 0);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
        BtnSkill2.onClick.AddListener(delegate {
            UIManager.I().mExplainSkill.Init(UserData.I().nowPlanet, 1);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
    }

    /// <summary>
    /// Passed to the score-start window; the 10000-score run starts only from the rewarded video's
    /// callback.
    /// </summary>
    void SpeechBubble()
    {
        AdControll.I().RewardBasedVideoShow(AdGameStart10000);
    }

    void AdGameStart10000()
    {
        UIManager.I().g_Main.SetActive(false);
        UIManager.I().g_PlayPanel.SetActive(true);
        // The score is assigned after Init, so the run starts at 10000 whatever Init left in it.
        GameManager.I().Init(0, 0);
        GameManager.I().score = 10000;
    }

    void OnEnable()
    {
        t_PlanetName.text = DataManager.I().mDStringTable[DataManager.I().mDPlanetInfo[UserData.I().nowPlanet].name];
        t_PlanetCode.text = DataManager.I().mDStringTable[DataManager.I().mDPlanetInfo[UserData.I().nowPlanet].codeName];
        t_BestScore.text = "Best Score_ <color=#FFFFFFFF>" + UserData.I().bestScore.ToString("N0") + "</color>";

        // The back button belongs to the top panel, so its listeners are cleared first; otherwise
        // each enable would stack another quit handler.
        UIManager.I().mMainTopPanel.BtnBack.onClick.RemoveAllListeners();
        UIManager.I().mMainTopPanel.BtnBack.onClick.AddListener(delegate {
            UIManager.I().mGameQuit.transform.parent.gameObject.SetActive(true);
            UIManager.I().mGameQuit.gameObject.SetActive(true);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        GUI2.SetActive(true);
        t_Planet.gameObject.SetActive(true);
        if (prePlanet != UserData.I().nowPlanet)
        {
            // Only one model lives under t_Planet; the old one at child 0 is destroyed before the
            // new copy is added.
            if (t_Planet.childCount > 0)
                Destroy(t_Planet.GetChild(0).gameObject);

            // The prefab list is zero-based while planet numbers start at 1, so planet 3 uses
            // mList[2]; position and scale are copied from the prefab so the copy sits as authored
            // after reparenting.
            var item = Instantiate(UIManager.I().mPlanet.mList[UserData.I().nowPlanet - 1]);
            item.transform.SetParent(t_Planet);
            item.transform.localPosition = UIManager.I().mPlanet.mList[UserData.I().nowPlanet - 1].transform.localPosition;
            item.transform.localScale = UIManager.I().mPlanet.mList[UserData.I().nowPlanet - 1].transform.localScale;
            Util.Change_layer(item, LayerMask.NameToLayer("Planet"));
            item.SetActive(true);
            // Cached only after the build, so re-enabling with the same planet skips all of this.
            prePlanet = UserData.I().nowPlanet;

            var data = DataManager.I().mDPlanetInfo[UserData.I().nowPlanet];
            // Ability ids index both the ability table and the skill icon array; names and
            // descriptions are looked up through the string table.
            t_Skill1name.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[data.ability1ID].name];
            t_Skill1Explain.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[data.ability1ID].description];
            i_skill1Icon.sprite = UIManager.I().s_skillIcon[data.ability1ID];

            t_Skill2name.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[data.ability2ID].name];
            t_Skill2Explain.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[data.ability2ID].description];
            i_skill2Icon.sprite = UIManager.I().s_skillIcon[data.ability2ID];
        } 
    }

    void OnDisable()
    {
        // Unity's null check skips this when GUI2 has already been destroyed.
        if (GUI2)
        {
            GUI2.SetActive(false);
            t_Planet.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True until the player leaves the intro; it is cleared once, so the intro tap is handled a
    /// single time.
    /// </summary>
    bool b_intro = true;

    void Update()
    {

        if (b_intro)
        {
            // Input is ignored while the intro camera animation still plays.
            if (!UIManager.I().Ani_UISelCamera.IsPlaying("intro_camera"))
            {
                if (Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Escape))
                {
                    bool b = false;

                    // A tap that selected the more-games button is left to that button instead of
                    // ending the intro.
                    if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null
                           && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject ==
                            UIManager.I().Btn_MoreGames.gameObject)
                    {
                        b = true;
                    }
                    if (!b)
                    {
                        b_intro = false;
                        UIManager.I().Ani_UISelCamera.Play("intro_camera_touchstart");
                        UIManager.I().g_GUI3.SetActive(false);
                        UIManager.I().Ani_intro_background.enabled = true;
                        UIManager.I().g_Main.SetActive(true);
                        UIManager.I().UICanvas.gameObject.SetActive(true);
                        UIManager.I().UICanvas.GetComponent<TransEff>().Apply(0.0f);
                        UIManager.I().g_Main.GetComponent<TransEff>().Apply(0.0f);
                        RotationDeco.SetActive(true);
                    }
                }
            }
        }
        float a = t_BestScore.color.a;
        preAlpha = a;

        // The label's alpha (0 to 1) becomes a two-digit hex byte for the rich-text colour: alpha
        // 0.5 gives (int)127.5 = 127 = 7F, and alpha 0.02 gives 5, written as 5 and padded to 05
        // below. The tag becomes #FFFFFF7F, so the white number fades along with the label.
        var alpha = string.Format("{0:X}", (int)(a * 255));

        if (alpha.Length == 1)
            alpha = "0" + alpha;

        t_BestScore.text = "Best Score_ <color=#FFFFFF"+alpha + ">" + UserData.I().bestScore.ToString("N0") + "</color>";
    }

    float preAlpha = 255;
}
