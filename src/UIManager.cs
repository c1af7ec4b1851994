/*
 * Single access point, through `I()`, for the game's screen interface. It updates the in-play
 * display: hearts for lives, a combo counter styled by combo size, and a three-state fever gauge.
 * It also handles the pause button and routes the device back key. Each back-key press closes
 * exactly one thing, chosen by a fixed priority order: popups first, then the play screen's
 * windows, then the main menus. It does this by invoking that window's own button, so the same
 * handler runs as for a tap.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Shows the filled child of each heart whose index is below `num`. With three hearts and `num`
	/// 2, hearts 0 and 1 are filled and heart 2 is empty. A `num` of 0 or less empties all of them.
	/// </summary>
	public void SetHeart(int num)
	{
		for (int i = 0; i < g_Heart.Length; i++) 
		{
			if ( num <= i )	g_Heart[i].transform.GetChild(0).gameObject.SetActive (false);
			else 	g_Heart[i].transform.GetChild(0).gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Combo thresholds. `t_Combo` is indexed in step with these, so it must have at most five
	/// entries.
	/// </summary>
	int[] comboClass = {0, 10,100,250,500};
	public void ViewCombo(int num)
	{
		int exNum = 0;
		for (int i = 0; i < t_Combo.Length; i++) 
		{
			t_Combo[i].gameObject.SetActive(false);
		}
			
		if ( num > 0 ) 
		{
			// Searches from the top for the highest threshold not above `num`. For 120 this stops
			// at index 2 (threshold 100), so `t_Combo[2]` shows "120".
			for (int i = t_Combo.Length-1; i >= 0 ; i--) 
			{
				if ( comboClass[i] <= num) 
				{
					exNum = i;
					break;
				}
			}
				
			t_Combo[exNum].gameObject.SetActive(true); 
			t_Combo[exNum].text = num.ToString("N0");	

			g_ComboMiss.SetActive(false);
			g_Combo.transform.GetChild(0).gameObject.SetActive(true);

		}
		else 
		{
			g_ComboMiss.SetActive(true);
			g_Combo.transform.GetChild(0).gameObject.SetActive(false);
			// On a miss the combo display hides itself after one second.
			comboTime = 0;
			StartCoroutine(EComboEffOff());
		}
		g_Combo.SetActive (true);
		// Resetting this restarts the one-second countdown of any `EComboEffOff` that is already
		// running.
		comboTime = 0;
	}
	float comboTime;
	IEnumerator EComboEffOff()
	{
		while(comboTime < 1){
			comboTime += Time.deltaTime;
			yield return 0;
		}
		g_Combo.SetActive(false);
	}

	public void ViewFeverGauge(int num)
	{
		// A `percent` of 0.5 gives "50%" and a bar 200 units wide out of 400.
		float percent = num/DataManager.I().mDEnvironment["needComboForFeverMode"];
		if ( percent > 1 ) percent = 1;
		t_PercentValue.text = (int)(percent*100) + "%";
		RectTransform con = Img_FeverGauge[0].GetComponent<RectTransform>();
		con.sizeDelta = new Vector2(400*percent, 36);
		// The gauge parents show one of three states: index 0 while filling, index 1 when full
		// outside fever, and index 2 during fever.
		if ( percent == 1 )
		{			
		 	if ( GameManager.I().b_Fever)
			{
				Img_FeverGauge[0].transform.parent.gameObject.SetActive(false);
				Img_FeverGauge[1].transform.parent.gameObject.SetActive(false);
				Img_FeverGauge[2].transform.parent.gameObject.SetActive(true);
			}
			else
			{
				Img_FeverGauge[0].transform.parent.gameObject.SetActive(false);
				Img_FeverGauge[2].transform.parent.gameObject.SetActive(false);
				Img_FeverGauge[1].transform.parent.gameObject.SetActive(true);
			}
		}
		else 
		{
			Img_FeverGauge[1].transform.parent.gameObject.SetActive(false);
			Img_FeverGauge[2].transform.parent.gameObject.SetActive(false);	
			Img_FeverGauge[0].transform.parent.gameObject.SetActive(true);
		}
	}

	RectTransform Img_FeverGauge2;
	RectTransform Img_FeverGaugeRain;
	float GaugeRainX;
 	public void ViewFeverGaugeF(float value)
    {
		// The RectTransforms are looked up once and then reused on later calls.
		if ( Img_FeverGauge2 == null)
		{
			Img_FeverGauge2 = Img_FeverGauge[2].GetComponent<RectTransform>();
			Img_FeverGaugeRain = Img_FeverGauge[2].transform.GetChild(0).GetComponent<RectTransform>();
		}

		Img_FeverGauge[0].transform.parent.gameObject.SetActive(false);
		Img_FeverGauge[1].transform.parent.gameObject.SetActive(false);
		Img_FeverGauge[2].transform.parent.gameObject.SetActive(true);
		Img_FeverGauge2.sizeDelta = new Vector2(400*value, 36);
		// Shifts the bar left by half its missing width. For `value` 0.5 the width is 200 and x is
		// −100.
		Img_FeverGauge2.anchoredPosition = new Vector2((400-Img_FeverGauge2.sizeDelta.x)/-2, 0);

 		// The scroll moves 500 units per second of frame time, so it runs at the right speed only
 		// when this is called once per frame. Past 280 it wraps back by 400.
 		GaugeRainX += Time.deltaTime*500;
		if ( GaugeRainX>280) GaugeRainX -=400;
		Img_FeverGaugeRain.anchoredPosition = new Vector2(GaugeRainX, 0);
		Img_FeverGaugeRain.GetComponent<UnityEngine.UI.Extensions.SoftMaskScript>().SetMask();
    }

	/// <summary>
	/// Same centre-based mapping as the tutorial panel, but through `PlanetSelCam`.
	/// </summary>
	public Vector2 CamToSelCanvas(Vector3 camPos)
	{
		RectTransform con = UICanvas.GetComponent<RectTransform>();
		
		Vector2 ViewportPosition = PlanetSelCam.WorldToViewportPoint(camPos);
		Vector2 canvasPos = new Vector2(ViewportPosition.x * con.sizeDelta.x - (con.sizeDelta.x * 0.5f), ViewportPosition.y * con.sizeDelta.y - (con.sizeDelta.y * 0.5f));
		return canvasPos;
	}

	public void ShadowPanelView(GameObject popup)
	{
		g_ShadowPanel.SetActive(true);
		// Puts the shadow one sibling before the popup, so it is drawn just behind it.
		g_ShadowPanel.transform.SetSiblingIndex(popup.transform.GetSiblingIndex()-1);
	}
 





	// # 싱글톤
	private static UIManager _instance;
	public static UIManager I()
	{
		// `!_instance` is also true for a destroyed Unity object, so a stale reference triggers a
		// new search.
		if ( !_instance ) 
		{
			_instance = FindObjectOfType(typeof(UIManager)) as UIManager;
		}
		return _instance;
	}

	void OnDestroy()
	{
		// Cleared so that the next lookup finds the instance in the newly loaded scene.
		_instance = null;
	}

	public Planet mPlanet;
	public Canvas UICanvas;
	public Camera PlanetSelCam;

	[Header("-- Intro -- ")]
	public Animation Ani_UISelCamera;
	public GameObject g_GUI3;
	public Animator Ani_intro_background;

	[Header("-- Main -- ")]
	public GameObject g_Main;
	public GameObject g_MainHome;
	public GameObject g_MainSelect;
	public MainTopPanel mMainTopPanel;
 
	[Header("-- PopupPanel -- ")]
	public GameObject g_ShadowPanel;
	public Option mOption;
	public ExplainSkill mExplainSkill;
	public AddSkill mAddSkill;

	public GetGoldAD mGetGoldAD;

	public LackADPoint mLackADPoint;
  	public LackGold mLackGold;
 	public GameQuit mGameQuit;
	public YesNoWin mScoreStartWin;
	public YesNoWin mGetADPointADWin;
	public YesNoWin mYesNoWin;
	public YesNoWin mOKWin;
	public ReadyWin mReadyWin;
	public ReadyWin mReadyADWin;
	public GameObject g_NoAdWin;

	[Header("-- skillIcon -- ")]
	public Sprite [] s_skillIcon;

	[Header("-- InGame -- ")]
	public GameObject g_PlayPanel;
	public GameObject[] g_Heart;
	public Text t_Gold;
	public Text t_Point;
	public Button Btn_Pause;
 	public Text t_Wave;
	public GameObject g_Combo;
	public GameObject g_ComboMiss;
	public Text [] t_Combo;	

	public Image[] Img_FeverGauge;
	public Text t_PercentValue;
	public GameObject g_FeverGauge;


	public InGameMsg mInGameMsg;
	public Text t_ResumeCountNum;
	
	public TutorialPanel mTutorialPanel;

	[Space]
	public GameObject g_GameOverWin;
	public GameObject g_PauseWin;
	public GameObject g_ResultWin;

	[Space]
	public Button Btn_MoreGames;

	void Start()
	{
		Btn_MoreGames.onClick.AddListener(()=>
		{
			Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
		});

		// The pause window's parent is activated too, because the window cannot show while that
		// parent is inactive.
		Btn_Pause.onClick.AddListener(()=>
		{
			g_PauseWin.transform.parent.gameObject.SetActive(true);
			g_PauseWin.SetActive(true);
			GameManager.I().mSTATE = GameManager.STATE._PAUSE;
			SoundManager.I().Play(SoundManager.Sound._ui_basic, false);
		});

	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SoundManager.I().Play(SoundManager.Sound._ui_basic, false);
 			 // The checks run in priority order, and only the first open window is handled.
 			 if ( mYesNoWin.gameObject.activeSelf) {	
				mYesNoWin.BtnNo.onClick.Invoke();
			}
			else if ( mOption.gameObject.activeSelf) {	
				if ( mOption.g_ChangeLan.activeSelf )
				{
					mOption.BtnChangeLan_No.onClick.Invoke();
				}
				else 
				{
					mOption.BtnClose.onClick.Invoke();
				}
			}
			else if ( mExplainSkill.gameObject.activeSelf) {	
				mExplainSkill.BtnCloseX.onClick.Invoke();
			}
			else if ( mGetGoldAD.gameObject.activeSelf) {				
				mGetGoldAD.BtnNo.onClick.Invoke();
			}
			else if ( mLackADPoint.gameObject.activeSelf) {				
				mLackADPoint.BtnNo.onClick.Invoke();
			}
			else if ( mLackGold.gameObject.activeSelf) {				
				mLackGold.BtnNo.onClick.Invoke();
			}
			else if ( mGameQuit.gameObject.activeSelf) {
				mGameQuit.BtnNo.onClick.Invoke();
			}
			else if ( mScoreStartWin.gameObject.activeSelf) {
				mScoreStartWin.BtnNo.onClick.Invoke();
			}
			else if ( mReadyWin.gameObject.activeSelf) {
				mReadyWin.BtnCloseX.onClick.Invoke();
			}
			else if ( mReadyADWin.gameObject.activeSelf) {
				mReadyADWin.BtnCloseX.onClick.Invoke();
			}
 			else if ( g_PlayPanel.activeSelf ) {
			
				// During play the order is: tutorial step, game over, result, then pause. The
				// pause window's back action continues the game. With nothing open, it opens the
				// pause window.
				if ( mTutorialPanel.g_Step1Panel.activeInHierarchy)	mTutorialPanel.Tuto1End();
				else if ( mTutorialPanel.g_Step2Panel.activeInHierarchy) mTutorialPanel.Tuto2End();
				else if ( g_GameOverWin.activeSelf)	g_GameOverWin.GetComponent<GameOverWin>().BtnNo.onClick.Invoke();
				else if ( g_ResultWin.activeSelf)	g_ResultWin.GetComponent<ResultWin>().BtnExit.onClick.Invoke();
				else if ( g_PauseWin.activeSelf)	g_PauseWin.GetComponent<PauseWin>().BtnContinue.onClick.Invoke();
				else 	Btn_Pause.onClick.Invoke();
			}
			else if ( g_MainSelect.activeSelf) {				
				mMainTopPanel.BtnBack.onClick.Invoke();
			}
			else if ( g_MainHome.activeSelf) {				
				mMainTopPanel.BtnBack.onClick.Invoke();
			}
		}
	}

	static UnityEngine.Events.UnityAction se;

	/// <summary>
	/// Does the same as the pause button's listener, but without the click sound.
	/// </summary>
	public void btnPause()
	{
		g_PauseWin.transform.parent.gameObject.SetActive(true);
		g_PauseWin.SetActive(true);
		GameManager.I().mSTATE = GameManager.STATE._PAUSE;
	}
}
