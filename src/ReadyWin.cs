/*
 * Runs the pre-game ready window: the player can buy a random bonus ability with gold, start a
 * normal run, or start after a rewarded ad at a later wave. Start wires every button once, Init
 * opens the window and resets the bonus display when no ability is bought, and Close hides the
 * window together with its parent. Init fills lv and point, which ADStart later reads, so Init has
 * to run before the ad start button is used. The bought ability lives in UserData.mBonusAbility,
 * which SkillChangeView and the guide button read back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ReadyWin : MonoBehaviour {

	public Button BtnCloseX;
	public Image i_Icon_Random;
	public Image i_Icon;
	public Button BtnGuide;
	public Button BtnBuySkill;
	public Text t_BuySkillGold;
	public Text t_Skillname;
	public Button BtnStart;
	public Button BtnADStart;
	public Text t_ADText2;
	private static UnityAction rp;
	/// <summary>
	/// Jump-play wave level and score for the player's best wave; written in Init and consumed by
	/// ADStart.
	/// </summary>
	private int lv;
	private int point;
	public GameObject g_PurchaseBox;
	
	void Start () {

		//스킬 구매 버튼 등록
		t_BuySkillGold.text = ((int)DataManager.I().mDEnvironment["needGoldWhenAddRandomAbility"]).ToString("N0");

		//닫기버튼
		BtnCloseX.onClick.AddListener(()=>{
			Close ();
			SoundManager.I().Play (SoundManager.Sound._ui_basic,false);
		});

		//시작버튼
		BtnStart.onClick.AddListener(()=>{
			UIManager.I().g_Main.SetActive(false);
			UIManager.I().g_PlayPanel.SetActive(true);
			UIManager.I().g_MainHome.SetActive(false);

			GameManager.I().Init(0,0);
			Close ();
			SoundManager.I().Play (SoundManager.Sound._ui_basic,false);
		});

		//스킬 구매버튼
		BtnBuySkill.onClick.AddListener(()=>{
			// A purchase is accepted only when the purchase box clip is at its start (0) or has
			// finished (past 1), so taps while it is playing are ignored.
			if (g_PurchaseBox.GetComponent<Animator>().GetCurrentAnimatorStateInfo (0).normalizedTime == 0 || g_PurchaseBox.GetComponent<Animator>().GetCurrentAnimatorStateInfo (0).normalizedTime > 1) {
				if (UserData.I ().gold >= (int)DataManager.I ().mDEnvironment ["needGoldWhenAddRandomAbility"]) {
					UserData.I ().gold -= (int)DataManager.I ().mDEnvironment ["needGoldWhenAddRandomAbility"];
					UIManager.I ().mMainTopPanel.t_GoldValue.text = UserData.I ().gold.ToString ("N0");
					int y = 0;
					// Int Random.Range excludes its upper bound, so y falls in 1.._End-1; it is
					// rerolled while it equals either ability of the current planet. Example: with
					// _End 6 and planet abilities 2 and 4, only 1, 3 or 5 can come out.
					do {
						y = Random.Range (1, (int)DAbilityInfo.TYPE._End);
					} while(y == DataManager.I ().mDPlanetInfo [UserData.I ().nowPlanet].ability1ID || y == DataManager.I ().mDPlanetInfo [UserData.I ().nowPlanet].ability2ID);
					UserData.I ().mBonusAbility = (DAbilityInfo.TYPE)y;
					GetComponent<Animator> ().enabled = false;
					Util.forciblyPlay (g_PurchaseBox, "RandomSkillAni");
					// The default random label stays until SkillChangeView writes the real ability
					// name.
					t_Skillname.text = DataManager.I ().mDStringTable ["STR_UI_DefaultRandomAbilityName"];
					SoundManager.I ().Play (SoundManager.Sound._ui_basic, false);
					SoundManager.I ().Play (SoundManager.Sound._ui_addAbility, false);
				} else {
					// With too little gold, the lack-gold panel is shown behind the shadow panel
					// and reset.
					UIManager.I ().ShadowPanelView (UIManager.I ().mLackGold.gameObject);
					UIManager.I ().mLackGold.Init ();
				}
			}
		});
		// The ad start button is optional, so its listener is added only when it is assigned.
		if (BtnADStart) {
			BtnADStart.onClick.AddListener (() => {
				// ADStart is handed over as the reward callback, while Close runs at once without
				// waiting for the ad.
				AdControll.I ().RewardBasedVideoShow (ADStart);
				Close ();
				SoundManager.I ().Play (SoundManager.Sound._ui_basic, false);
			});
		}
		BtnGuide.onClick.AddListener (() => {
			UIManager.I ().ShadowPanelView (UIManager.I ().mExplainSkill.gameObject);
			// The guide explains the current bonus ability, passed by its enum value.
			UIManager.I ().mExplainSkill.Init((int)UserData.I().mBonusAbility);
			SoundManager.I ().Play (SoundManager.Sound._ui_basic, false);
		});

	}

	/// <summary>
	/// Shows the bought ability: its enum value indexes s_skillIcon, its name goes through the
	/// ability table to the string table, and the label moves to (0, -50).
	/// </summary>
	public void SkillChangeView(){
		i_Icon.sprite = UIManager.I ().s_skillIcon [(int)UserData.I ().mBonusAbility];
		i_Icon.transform.parent.gameObject.SetActive (true);
		t_Skillname.text = DataManager.I ().mDStringTable [DataManager.I ().mDAbilityInfo [(int)UserData.I ().mBonusAbility].name];
		t_Skillname.gameObject.SetActive (true);
		t_Skillname.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, -50);
	}

	public void Init(){
		transform.parent.gameObject.SetActive (true);
		gameObject.SetActive (true);

		if(t_ADText2){
			// Both values come from the wave entry indexed by maxWave, and only when t_ADText2
			// exists.
			lv = DataManager.I ().mDWaveInfo [UserData.I ().maxWave].jumpPlayLevel;
			point = DataManager.I ().mDWaveInfo [UserData.I ().maxWave].jumpPlayScorePoint;
			t_ADText2.text = Util.StringTable ("STR_JumpPlay_WaveAndPoint", new object[]{lv,point});
			
		}

		//스킬 초기화
		if (UserData.I ().mBonusAbility == DAbilityInfo.TYPE._None) {
			i_Icon.transform.parent.gameObject.SetActive (false);
			t_Skillname.text = DataManager.I ().mDStringTable ["STR_UI_DefaultRandomAbilityName"];
			BtnBuySkill.gameObject.SetActive (true);
			BtnGuide.gameObject.SetActive (false);
			g_PurchaseBox.GetComponent<Animator>().enabled = false;
			i_Icon_Random.color = Color.white;
			i_Icon_Random.transform.localScale = Vector3.one;
		}
		// Re-enables the window animator that a purchase turned off, and stops the purchase box
		// animator until the next purchase.
		GetComponent<Animator> ().enabled = true;
		g_PurchaseBox.GetComponent <Animator>().enabled =false;
	}

	public void Close(){
		transform.parent.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Finds the first wave whose level equals lv; if none matches, y stays 0 and the run starts at
	/// the first wave. Example: with levels 1 to 10 stored in order and lv 5, y is 4, and
	/// GameManager.Init gets (4, point).
	/// </summary>
	private void ADStart(){
		int y = 0;
		for (int i = 0; i < DataManager.I ().mDWaveInfo.mData.Count; i++) {
			if (DataManager.I ().mDWaveInfo [i].level == lv) {
				y = i;
				break;
			}
		}
		UIManager.I().g_Main.SetActive(false);
		UIManager.I().g_PlayPanel.SetActive(true);
		UIManager.I().g_MainHome.SetActive(false);
		GameManager.I ().Init (y,point);
		Close ();
		print ("startWave "+y);
	}
}
