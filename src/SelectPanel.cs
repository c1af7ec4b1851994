/*
 * Runs the planet selection screen: the planets are children of planetTurn, spaced evenly around
 * the Y axis. A drag on the scroll button spins the ring, a release lets it coast with decaying
 * speed, and then it snaps over ten frames to the nearest planet and sets sel. ViewInfo shows
 * name, ownership, price buttons and both abilities for sel. Planets are bought with AD points or
 * gold, and an owned planet can be made current, which is saved to PlayerPrefs. sel is a 1-based
 * slot that indexes the planet data and sets the ring angle selAngle * (sel - 1).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SelectPanel : MonoBehaviour {

	public Text t_ADNum;
	public Button BtnRechargeADNum;
	public Text t_PlanetName;
	public Text t_PlanetNum;
	public Text t_PlanetGetNum;
	public Button BtnBuyAd;
	public Text t_BuyAd;
	public Button BtnBuyGold;
	public Text t_BuyGold;
	public Button BtnUse;
	public GameObject g_BtnUseOK;
	public GameObject GUI2;

	public Image i_skill1Icon;
	public Text t_Skill1name;
	public Text t_Skill1Explain;

	public Image i_skill2Icon;
	public Text t_Skill2name;
	public Text t_Skill2Explain;

	private int sel;
	/// <summary>
	/// Degrees between neighbouring planets; Awake sets it to 360 / child count, e.g. 12 planets
	/// give 30.
	/// </summary>
	private float selAngle = 12;

	private List <Transform> t_planet = new List<Transform> ();
	/// <summary>
	/// Frames left in the snap turn; each frame turns turnSpeed / 10.
	/// </summary>
	private int turnNum = 10;

	public Button Btn_ScrollRect;



	public GameObject g_Icon_Lock;

	public Transform planetTurn;
	public GameObject g_Bplanet;
	private bool b_OnScroll;
	public float ScrollRate = 1;
	public float ScrollSpeedRate = 1;
	public float ScrollSpeedMinusRate = 1;
	public GameObject g_SelectedPlanet;
	private Vector3 startPos;
	private float speed;
	private bool b_AutoScroll;
	private bool b_TurnScroll;
	private float turnSpeed;
	public GameObject g_AddPlanetPoint;
	private bool b_ani_AddPlanetPoint;
	private bool b_afterPlanettime;
	private float afterPlanettimer;
	/// <summary>
	/// Mouse positions are divided by this; at 1, drag distances are in pixels.
	/// </summary>
	private float screenRate = 1;
	/// <summary>
	/// Seconds after the add-point animation before the top panel's planet point value is
	/// refreshed.
	/// </summary>
	private float afterPlanettime = .5f;

	void Awake () {

		selAngle = 360f / planetTurn.childCount;

		BtnBuyAd.onClick.AddListener (() => {
			// The cost check uses <=, so holding exactly the needed AD points is enough.
			if (DataManager.I ().mDPlanetInfo [sel].needAdCount <= UserData.I ().ADPoint) {
				UserData.I ().ADPoint -= DataManager.I ().mDPlanetInfo [sel].needAdCount;
				t_ADNum.text = UserData.I ().ADPoint.ToString ("N0");
				// The top panel's point label is captured before AddGetPlanet and written back
				// after it, so it keeps the old value until Update refreshes it after the
				// animation and the afterPlanettime delay.
				string x = UIManager.I ().mMainTopPanel.t_PlanetPointValue.text;
				UserData.I ().AddGetPlanet(sel);
				UIManager.I ().mMainTopPanel.t_PlanetPointValue.text = x;
				UIManager.I ().mMainTopPanel.t_AddPlanetPoint.text = "+" + DataManager.I ().mDEnvironment ["planetPointPerPlanet"];
				t_PlanetGetNum.text = Util.StringTable ("STR_UI_PlanetState", new object[]{ 
					UserData.I ().getPlanet.Count
				});
				SoundManager.I ().Play (SoundManager.Sound._ui_addPlanet, false);
				ViewInfo ();
				g_AddPlanetPoint.SetActive (true);
				Util.forciblyPlay (g_AddPlanetPoint, "AddPlanetPointAni");
				// Tells Update to wait for the AddPlanetPointAni state to end.
				b_ani_AddPlanetPoint = true;

				//태플론 유저 분석 이벤트 전송
				TapjoyIns.Instance.TrackNewUserFunnelEvent("행성 "+UserData.I().getPlanet.Count+"개 보유");

			} else {
				UIManager.I().mLackADPoint.Init();
			}
			SoundManager.I ().Play (SoundManager.Sound._ui_basic, false);

		});

		BtnBuyGold.onClick.AddListener (() => {
			// Follows the same steps as the AD purchase, but spends gold and shows the lack-gold
			// window when short.
			if (DataManager.I ().mDPlanetInfo [sel].needGold <= UserData.I ().gold) {
				UserData.I ().gold -= DataManager.I ().mDPlanetInfo [sel].needGold;
				UIManager.I ().mMainTopPanel.t_GoldValue.text = UserData.I ().gold.ToString ("N0");
				string x = UIManager.I ().mMainTopPanel.t_PlanetPointValue.text;
				UserData.I ().AddGetPlanet(sel);
				UIManager.I ().mMainTopPanel.t_PlanetPointValue.text = x;
				UIManager.I ().mMainTopPanel.t_AddPlanetPoint.text = "+" + DataManager.I ().mDEnvironment ["planetPointPerPlanet"];
				t_PlanetGetNum.text = Util.StringTable ("STR_UI_PlanetState", new object[]{ 
					UserData.I().getPlanet.Count
				});
				SoundManager.I ().Play (SoundManager.Sound._ui_addPlanet, false);
				ViewInfo ();
				g_AddPlanetPoint.SetActive (true);
				Util.forciblyPlay (g_AddPlanetPoint, "AddPlanetPointAni");
				b_ani_AddPlanetPoint = true;

				//태플론 유저 분석 이벤트 전송
				TapjoyIns.Instance.TrackNewUserFunnelEvent("행성 "+UserData.I().getPlanet.Count+"개 보유");

			} else {
				UIManager.I().mLackGold.Init();
			}
			SoundManager.I ().Play (SoundManager.Sound._ui_basic, false);

		});

		BtnUse.onClick.AddListener (() => {
			// A bought bonus ability asks for confirmation first, because SetPlanet clears it.
			if(UserData.I().mBonusAbility == DAbilityInfo.TYPE._None){
				SetPlanet();
			}else{
				UIManager.I().mYesNoWin.Birth(DataManager.I().mDStringTable["STR_Msg_SelectAnotherPlanetWhenAddRandomAbility"], () => 
				{
					SetPlanet();
				});
			}
		});

		BtnRechargeADNum.onClick.AddListener (() => {
			// Opens the confirmation window; after it, a rewarded video runs and ADReward adds one
			// AD point.
			UIManager.I().mGetADPointADWin.Birth(()=>
				{
					RechargeADNum();
				});
				SoundManager.I ().Play (SoundManager.Sound._ui_basic, false);
		});



		g_AddPlanetPoint.SetActive (false);
	}

	void RechargeADNum(){
		AdControll.I ().RewardBasedVideoShow (ADReward);
	}

	/// <summary>
	/// Gives the renderer its own copy of the material and sets _MainColor to black when the shader
	/// has it, so other users of the shared material stay unchanged.
	/// </summary>
	private void Black(Transform tt){
			if (tt.GetComponent<Renderer> ()) {
				Texture tx = tt.GetComponent<Renderer> ().material.mainTexture;
				tt.GetComponent<Renderer> ().material = new Material(tt.GetComponent<Renderer> ().material);
				Material m_Material = tt.GetComponent<Renderer> ().material;
				if (m_Material.HasProperty ("_MainColor")) {
					m_Material.SetColor ("_MainColor", Color.black);
				}
			}
	}

	private void ADReward(){
		UserData.I ().ADPoint ++;
		t_ADNum.text = UserData.I ().ADPoint.ToString ("N0");
	}

	void OnEnable(){
		// Back's listeners are replaced on every enable, so Back returns to home and restores the
		// real planet point value.
		UIManager.I().mMainTopPanel.BtnBack.onClick.RemoveAllListeners();
		UIManager.I().mMainTopPanel.BtnBack.onClick.AddListener(() => {
			UIManager.I().g_MainHome.SetActive(true);
			UIManager.I().g_MainSelect.SetActive(false);
			GUI2.SetActive(false);

			SoundManager.I().Play (SoundManager.Sound._ui_basic, false);

			UIManager.I().mMainTopPanel.t_PlanetPointValue.text = UserData.I().PlanetPoint.ToString();
		});
		//행성추가된 그래픽 끄기
		g_AddPlanetPoint.SetActive (false);
		b_ani_AddPlanetPoint = false;
		g_AddPlanetPoint.SetActive (false);

		GUI2.SetActive (true);
		//행성 정보표시
		t_ADNum.text = UserData.I ().ADPoint.ToString ("N0");
		t_PlanetGetNum.text = Util.StringTable ("STR_UI_PlanetState", new object[]{UserData.I().getPlanet.Count});
		// Starts on the current planet and turns the ring straight to it.
		sel = UserData.I ().nowPlanet;
		SetPos ();
		ViewInfo ();



	}

	void OnDisable () {
		// Skipped when UIManager.I() returns null.
		if (UIManager.I () != null) {
			UIManager.I ().mMainTopPanel.t_AddPlanetPoint.gameObject.SetActive (false);
		}
	}


	void Update () {

		//행성 추가후 플레닛포인트 애니메이션 계산
		if (b_ani_AddPlanetPoint) {
			// When the animator leaves AddPlanetPointAni, the top panel plays its own animation
			// and the delay timer starts.
			if (!g_AddPlanetPoint.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("AddPlanetPointAni")) {
				Util.forciblyPlay (UIManager.I ().mMainTopPanel.Ani__PlanetPoint.gameObject, "AddPlanetPointAni2");
				b_ani_AddPlanetPoint = false;
				g_AddPlanetPoint.SetActive (false);
				b_afterPlanettime = true;
				afterPlanettimer = 0;
			}
		}
		//수치 표시
		if (b_afterPlanettime) {
			afterPlanettimer += Time.deltaTime;
			if (afterPlanettimer > afterPlanettime) {
				b_afterPlanettime = false;
				UIManager.I ().mMainTopPanel.t_PlanetPointValue.text = UserData.I ().PlanetPoint.ToString ();
			}
		}

		//드래그
			if (Input.GetMouseButtonDown (0)) {
			// A drag starts only when the press selected the scroll button.
			if (EventSystem.current.currentSelectedGameObject == Btn_ScrollRect.gameObject) {
				startPos = Input.mousePosition / screenRate;
				speed = 0;
				b_AutoScroll = false;
				b_OnScroll = true;
				g_SelectedPlanet.SetActive (false);
			}
		} else if (b_OnScroll) {

			if (Input.GetMouseButtonUp (0)) {
				b_AutoScroll = true;
				// The release speed is scaled by ScrollSpeedRate for the coasting phase.
				speed *= ScrollSpeedRate;
				b_OnScroll = false;

			} else if (Input.GetMouseButton (0)) {
				//위치에 따른 회전 속도.
				float zz = (startPos - Input.mousePosition / screenRate).x;
				speed += zz;
				startPos = Input.mousePosition / screenRate;
				speed = Mathf.Lerp (speed, 0, Time.deltaTime * ScrollSpeedMinusRate);
				planetTurn.localEulerAngles += new Vector3 (0, zz * ScrollRate, 0);
			}

		} else {
			//관성 스크롤.
			if (b_AutoScroll) {
				planetTurn.localEulerAngles += new Vector3 (0, speed, 0);
				// Lerping toward 0 by deltaTime * ScrollSpeedMinusRate shrinks speed by a fraction
				// each frame; under 0.9 degrees a frame the coasting stops and the snap begins.
				speed = Mathf.Lerp (speed, 0, Time.deltaTime * ScrollSpeedMinusRate);
				if (Mathf.Abs (speed) < .9F) {
					speed = 0;
					b_AutoScroll = false;

					//움직인 각도를 행성 간격 각도로 나눈 나머지 
					float x = planetTurn.localEulerAngles.y % (selAngle);
					b_TurnScroll = true;
					if (Mathf.Abs (x) > selAngle / 2) {
						turnSpeed = selAngle - x;
					} else {
						turnSpeed = -x;
					}
					b_TurnScroll = true;
					turnNum = 10;

					// Turns the snapped angle into a 1-based slot, with 0 mapped to childCount.
					// Example with 12 planets: 90 degrees gives 3 + 1 = 4; 330 gives 12 % 12 = 0,
					// so 12.
					sel = (Mathf.RoundToInt ((planetTurn.localEulerAngles.y + turnSpeed) / selAngle) + 1) % planetTurn.childCount;
					if (sel == 0) {
						sel = planetTurn.childCount;
					}
					ViewInfo ();


				}

			}
			// The remaining turn is spread over ten frames, then SetPos sets the exact angle to
			// remove drift.
			if (b_TurnScroll) {
				turnNum--;
				planetTurn.localEulerAngles += new Vector3 (0, turnSpeed / 10, 0);
				if (turnNum == 0) {
					b_TurnScroll = false;
					SetPos ();
				}
			}
		}

	}

	void SetPos(){
		// The inverse of the slot formula in Update: sel 4 with selAngle 30 gives 90 degrees.
		planetTurn.localEulerAngles = new Vector3 (0, selAngle * (sel - 1), 0);
	}

	//행성을 선택
	void SetPlanet(){
		// The choice is saved under "nowPlanet" at once, and the bonus ability is cleared because
		// it was rolled to avoid the previous planet's abilities.
		UserData.I ().nowPlanet = sel;//현재 행성 기록.
		PlayerPrefs.SetInt ("nowPlanet",UserData.I ().nowPlanet);
		
		PlayerPrefs.Save ();
		ViewInfo ();
		SoundManager.I ().Play (SoundManager.Sound._ui_basic, false);
		g_SelectedPlanet.SetActive (true);
		UserData.I ().mBonusAbility = DAbilityInfo.TYPE._None;

	}


	//선택한 행성에 대한 정보 표시.
	void ViewInfo(){
		
		// Fills every field for sel. Owned planets hide both price buttons and the lock; the
		// current one shows the in-use marker, and others show the use button.
		t_PlanetNum.text = DataManager.I().mDStringTable[DataManager.I ().mDPlanetInfo [sel].codeName];
		t_PlanetName.text = DataManager.I().mDStringTable[DataManager.I ().mDPlanetInfo [sel].name];

		//획득한 행성이라면
		if (UserData.I ().getPlanet.Contains (sel)) {
			//선택한 행성인가?
			if (UserData.I ().nowPlanet == sel) {
				g_BtnUseOK.SetActive (true);
				BtnUse.gameObject.SetActive (false);
				g_SelectedPlanet.SetActive (true);
			} else {
				g_BtnUseOK.SetActive (false);
				BtnUse.gameObject.SetActive (true);
			}
			BtnBuyAd.gameObject.SetActive (false);
			BtnBuyGold.gameObject.SetActive (false);
			g_Icon_Lock.SetActive (false);
		} else {
			//획득하지 행성이라면
			//획득조건이 광고횟수 라면
			BtnBuyAd.gameObject.SetActive (false);
			// Both price buttons are hidden first; each is shown only when its cost is above 0, so
			// a planet may show both buttons or neither.
			BtnBuyGold.gameObject.SetActive (false);
			if (DataManager.I ().mDPlanetInfo [sel].needAdCount > 0) {
				BtnBuyAd.gameObject.SetActive (true);
				t_BuyAd.text = DataManager.I ().mDPlanetInfo [sel].needAdCount.ToString ("N0");
			}
			//획득조건이 골드수 라면
			if (DataManager.I ().mDPlanetInfo [sel].needGold > 0) {
				BtnBuyGold.gameObject.SetActive (true);
				t_BuyGold.text = DataManager.I ().mDPlanetInfo [sel].needGold.ToString ("N0");
			}
			g_BtnUseOK.SetActive (false);
			BtnUse.gameObject.SetActive (false);
			g_Icon_Lock.SetActive (true);
		}

		//스킬 보여주기.
		DPlanetInfo.data x = DataManager.I().mDPlanetInfo[sel];
		// Each ability ID indexes the ability table and s_skillIcon alike.
		t_Skill1name.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo [x.ability1ID].name];
		t_Skill1Explain.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo [x.ability1ID].description];
		i_skill1Icon.sprite  = UIManager.I().s_skillIcon [x.ability1ID];
		t_Skill2name.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo [x.ability2ID].name];
		t_Skill2Explain.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo [x.ability2ID].description];
		i_skill2Icon.sprite = UIManager.I().s_skillIcon [x.ability2ID];

	}
	/// <summary>
	/// For each slot in t_planet, destroys its first child and puts in a copy of the UIManager
	/// planet with the same index, copying local position and scale and moving it to the Planet
	/// layer.
	/// </summary>
	void Make(int id){
		for (int i = 0; i < t_planet.Count; i++) {
			if (t_planet [i].childCount > 0) {
				Destroy (t_planet[i].GetChild(0).gameObject);
			}

			GameObject x = Instantiate (UIManager.I ().mPlanet.mList [i].gameObject);
			x.transform.SetParent (t_planet [i]);
			x.transform.localPosition = UIManager.I ().mPlanet.mList [i].transform.localPosition;
			x.transform.localScale = UIManager.I ().mPlanet.mList [i].transform.localScale;
			x.SetActive (true);
			Util.Change_layer (x, LayerMask.NameToLayer ("Planet"));
		}

	}

}
