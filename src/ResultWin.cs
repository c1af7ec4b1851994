/*
 * Shows the end-of-run results and pays out gold. OnEnable multiplies the raw score by the
 * player's PlanetPoint to get the final score, records a new best score and resets the ad button.
 * The exit and restart buttons both credit the run's gold to UserData and share one counter that
 * shows an interstitial on every second press. The reward ad adds twice the run gold on top of
 * that.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ResultWin : MonoBehaviour {

	public GameObject g_BestScoreEffectPanel;
	public GameObject g_BestLabel;
	public Text t_CalGameScore;
	public Text t_CalValue;
	public Text t_TotalScore;
	public Text t_TotalGold;

	public Button BtnAD;
	public Button BtnExit;
	public Button BtnRestart;
	public GameObject g_BtnAD_Get;

	/// <summary>
	/// Counts exit and restart presses together; an interstitial shows at counts 2, 4, 6 and so on.
	/// </summary>
	int AdCount = 0;//광고 횟수

	void Start () {
		BtnAD.onClick.AddListener (() => {
			AdControll.I ().RewardBasedVideoShow(AdGold2);
			SoundManager.I ().Play (SoundManager.Sound._ui_basic,false);
		});

		BtnExit.onClick.AddListener (()=>{
			AdCount++;
			if(AdCount % 2 == 0){
				AdControll.I().InterstitialShow();
			}
			// Run gold is credited before AllClear runs.
			UserData.I().gold += GameManager.I().getGold;
			UIManager.I().g_PlayPanel.SetActive(false);
			UIManager.I().g_Main.SetActive(true);
			UIManager.I().g_MainHome.SetActive(true);
			Close ();
			UserData.I().mBonusAbility = DAbilityInfo.TYPE._None;

			SoundManager.I().Stop(true);
			SoundManager.I().Play(SoundManager.Sound._BGM_main, true);

			SoundManager.I ().Play (SoundManager.Sound._ui_basic,false);

			GameManager.I().AllClear();

			// Clears the game-over window's b_oneOpen flag on the way out.
			UIManager.I().g_GameOverWin.GetComponent<GameOverWin>().b_oneOpen = false;
		});

		BtnRestart.onClick.AddListener (() => {
			UserData.I().gold += GameManager.I().getGold;
			GameManager.I().Init (0,0);
			SoundManager.I ().Play (SoundManager.Sound._ui_basic,false);
			Close ();
			UIManager.I().g_GameOverWin.GetComponent<GameOverWin>().b_oneOpen = false;
			GameManager.I().b_focusPass = true;

			AdCount++;
			if(AdCount % 2 == 0){
				AdControll.I().InterstitialShow();
			}

		});

	}

	void OnEnable(){
		float x = UserData.I().PlanetPoint;
		// Example: score 1000 with PlanetPoint 1.5 gives 1500; the int cast drops any fraction.
		int pointRank = (int)(GameManager.I ().score * x);
		t_CalGameScore.text = GameManager.I ().score.ToString("N0");
		t_CalValue.text = Util.StringTable("STR_UI_PlanetPointFormatWhenGameResult",new object[]{x});
		t_TotalScore.text = pointRank.ToString("N0");
		t_TotalGold.text = GameManager.I ().getGold.ToString("N0");
		//최고기록
		if (pointRank > UserData.I ().bestScore) {
			g_BestScoreEffectPanel.SetActive(true);
			g_BestLabel.SetActive(true);
			UserData.I ().bestScore = pointRank;
			SoundManager.I ().Play (SoundManager.Sound._game_bestScore,false);
		} else {
			g_BestScoreEffectPanel.SetActive(false);
			g_BestLabel.SetActive(false);
		}
		// Each opening brings back the ad button and hides its got-it marker, so the doubling
		// offer is made once per result.
		BtnAD.gameObject.SetActive (true);
		g_BtnAD_Get.SetActive (false);

	}


	
	void Update () {
	
	}

	void Close(){
		transform.parent.gameObject.SetActive (false);
		gameObject.SetActive (false);
		g_BestScoreEffectPanel.SetActive (false);
		UserData.I ().mBonusAbility = DAbilityInfo.TYPE._None;
	}

	private void AdGold2(){
		// Adds twice the run gold now; exit or restart later adds the base amount, so the label
		// shows the total of three times. Example: 100 run gold gives 200 now, 100 later, and the
		// label reads 300.
		UserData.I ().gold += GameManager.I ().getGold * 2;
		t_TotalGold.text = (GameManager.I ().getGold * 3).ToString("N0");
		BtnAD.gameObject.SetActive (false);
		g_BtnAD_Get.SetActive (true);
	}
	/// <summary>
	/// Credits the run gold, then zeroes getGold so it cannot be counted twice, and restarts from
	/// wave index 0.
	/// </summary>
	private void AdRestart(){
		UserData.I ().gold += GameManager.I ().getGold;
		GameManager.I ().getGold = 0;
		GameManager.I().ReStart ();
		GameManager.I ().nowWaveIndex = 0;
		GameManager.I ().WaveLevelSet ();
		Close ();
	}

}
