/*
 * Runs one play session of the meteor game as a scene-wide singleton reached through I(). Init or
 * ReStart sets up hearts, wave and ability values. Update then drives a small state machine:
 * _READY counts down to _PLAY. In _PLAY it either draws meteor types at random from the current
 * wave's list until the list empties and the next wave loads, or, during fever, spawns bonus
 * meteors at a fixed interval. In _PLAY and _TUTO each new touch is sphere-cast to break meteors,
 * raise combo, score and gold, start fever from a planet tap, or count as a miss.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public enum STATE
    {
        _NONE,
        _PLAY,
        _PAUSE,
        _READY,
        _RESULT,
        _TUTO
    }

    /// <summary>
    /// Cached by I() on first lookup and cleared in OnDestroy, so a later scene's instance is found
    /// again.
    /// </summary>
    private static GameManager _instance;    //!< 인스턴스

    public bool         b_Test;             //test
    public bool         b_AutoFever;
    public Camera       mCamera;
    public Vector3      targetPlanet;
    [Space]
    public Meteor   BaseMeteor;
    public Meteor   BaseFastMeteor;
    public Meteor   Base2TouchMeteor;
    public Meteor   Base2TouchAfterMeteor;
    public Meteor   BaseDivMeteor;
    public Meteor   BaseDivMeteorSuv;
    public Meteor   BaseFeverMeteor;
    public GameObject   g_TouchBrokenEff;
    public GameObject   g_TouchBrokenDivEff;
    public GameObject   g_TouchBroken2TouchEff;
    public GameObject   g_TouchBrokenFeverEff;
    public GameObject   g_BrokenEff;
    public GameObject   g_BrokenDivEff;
    public GameObject   g_Broken2TouchEff;
    public GameObject   g_BrokenFeverEff;
    [Space]
    public int          nowWaveIndex;
    float meteorTime;
    float meteorTimeMax = 1;
    List<Meteor.TYPE>   waitMeteorType;
    [Space]
    public int          nowHeart = 5;

    //Ingame
    public int combo;        //!<  콤보
    /// <summary>
    /// Counts meteor hits outside fever (bonus meteors excluded) toward the "needComboForFeverMode"
    /// threshold; a miss or the end of fever sets it back to 0.
    /// </summary>
    public int feverCombo; //!<  피버 게이지
    [System.NonSerialized] public int _score;        //!<  점수

    /// <summary>
    /// Writing through this property also refreshes the score text with "N0" grouping, so 12345
    /// shows as "12,345" under an English culture; writing _score directly skips the UI update.
    /// </summary>
    public int score    //!<  점수
    {
        get
        {
            return _score;
        }

        set
        {
            _score = value;
            UIManager.I().t_Point.text = value.ToString("N0");
        }
    }
    [System.NonSerialized] public int _getGold;      //!<  골드

    public int getGold  //!<  골드
    {
        get
        {
            return _getGold;
        }

        set
        {
            _getGold = value;
            UIManager.I().t_Gold.text = value.ToString("N0");
        }
    }

    public float    playTime;
    public bool     b_Fever;
    /// <summary>
    /// Seconds since FeverStart; fever lasts until this reaches feverModeDuration plus
    /// superFeverTime.
    /// </summary>
    float feverTime;        //!< 피버타임 끝
    float FeverMTime;       //!< 피버 메테오
    /// <summary>
    /// Spacing in seconds between bonus meteors in fever, set in Init as feverModeDuration divided
    /// by bonusMeteorCountWhenFeverMode.
    /// </summary>
    float FeverMTimeMax;    //!< 피버 메테오
    private STATE   mmSTATE;
    public STATE    mSTATE          //!<  게임상태
    {
        get { return mmSTATE; }
        set { mmSTATE = value; }
    }

    public GameObject g_background;
    public GameObject g_fever_background;
    public GameObject g_meteor_block_sign;
    public GameObject g_eff_planetdamage;
    /// <summary>
    /// Makes the _ComboHeart ability grant its extra heart at most once; only Init clears it.
    /// </summary>
    bool  b_ComboHeart;

    public bool b_Rebirth;
    float superFeverTime;
    public float startPlanetY   = 10;
    public float readyTime;

    /// <summary>
    /// When set, the next regained focus does not press pause; the flag is cleared on that focus
    /// event either way.
    /// </summary>
    [System.NonSerialized] public bool b_focusPass;


    private void OnEnable()
    {
        UIManager.I().mTutorialPanel.gameObject.SetActive(true);
    }
    private void OnDisable()
    {
        if(UIManager.I() && UIManager.I().mTutorialPanel)
            UIManager.I().mTutorialPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Order matters here: AllClear returns leftover meteors before the wave loads. preWaveIndex
    /// and preWaveLv are set to the starting wave first, so WaveLevelSet neither records it as a
    /// new maximum nor shows the next-wave notice at start.
    /// </summary>
    public void Init(int startWave = 0, int startScore = 0)
    {
        nowHeart = (int)DataManager.I().mDEnvironment["basicHeartCount"];
        UIManager.I().SetHeart(nowHeart);

        AllClear();
        b_Fever = false;
        mSTATE = STATE._PLAY;
        nowWaveIndex = startWave;
        preWaveIndex = nowWaveIndex;
        preWaveLv = DataManager.I().mDWaveInfo[nowWaveIndex].level;
        WaveLevelSet();

        //값 초기화
        getGold = 0;
        score = startScore;
        combo = 0;
        feverCombo = 0;
        UIManager.I().ViewFeverGauge(feverCombo);

        UIManager.I().g_Combo.SetActive(false);

        FeverMTimeMax = DataManager.I().mDEnvironment["feverModeDuration"] / DataManager.I().mDEnvironment["bonusMeteorCountWhenFeverMode"];

        if (Ability(DAbilityInfo.TYPE._SuperTouch))
        {
            UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._SuperTouch);
        }

        if (Ability(DAbilityInfo.TYPE._SuperFever))
        {
            superFeverTime = DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._SuperFever].parameter1;
        }
        else
            superFeverTime = 0;

        if (Ability(DAbilityInfo.TYPE._BonusCombo))
        {
            // Float Random.Range between the two parameters, truncated by the cast; with 5 and 10
            // the starting combo is usually 5 to 9.
            combo = (int)Random.Range(DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._BonusCombo].parameter1, DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._BonusCombo].parameter2);
            UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._BonusCombo);
            UIManager.I().ViewCombo(combo);
        }
        if (Ability(DAbilityInfo.TYPE._SuperTouch))
        {
            // Radius of the touch sphere cast: a parameter1 of 50 gives 0.1 + 0.1 × 50 / 50 = 0.2,
            // while without the ability it is 0.11.
            superTouchDis = 0.1f + 0.1f * DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._SuperTouch].parameter1/ 50;
        }
        else
            superTouchDis = 0.1f + 0.01f;


        //배경
        g_background.SetActive(true);
        g_fever_background.SetActive(false);

        //보유행성만 켜기
        for (int i = 0; i < UIManager.I().mPlanet.mList.Count; ++i)
        {
            UIManager.I().mPlanet.mList[i].SetActive(false);
        }
        // nowPlanet is 1-based here, so planet 1 turns on list entry 0.
        UIManager.I().mPlanet.mList[UserData.I().nowPlanet - 1].SetActive(true);

        SoundManager.I().Stop(true);
        SoundManager.I().Play(SoundManager.Sound._BGM_gamePlay, true);
        SoundManager.I().Play(SoundManager.Sound._ui_gamePlay);

        b_ComboHeart = false;

        b_Rebirth = false;

        UIManager.I().t_ResumeCountNum.gameObject.SetActive(false);
    }

    
    /// <summary>
    /// Refills hearts and clears the field without touching score, combo, fever gauge or the wave
    /// list, so play carries on from where it stopped.
    /// </summary>
    public void ReStart()
    {
        nowHeart = (int)DataManager.I().mDEnvironment["basicHeartCount"];
        UIManager.I().SetHeart(nowHeart);

        AllClear();
        mSTATE = STATE._PLAY;
        
        UIManager.I().ViewFeverGauge(feverCombo);



        //배경
        g_background.SetActive(true);
        g_fever_background.SetActive(false);

        SoundManager.I().Stop(true);
        SoundManager.I().Play(SoundManager.Sound._BGM_gamePlay, true);
    }

    //게임 중단
    public void AllClear()
    {
        // Returns each Meteor found in the scene to its pool under the key matching its type.
        Meteor[] mm = FindObjectsOfType<Meteor>();
        for(int i = 0; i < mm.Length; ++i)
        {
            MeteorPoolOff(mm[i]);
        }

        g_background.SetActive(true);
        g_fever_background.SetActive(false); 
    }

    /// <summary>
    /// Regaining focus during _PLAY presses the pause button through its onClick, so play never
    /// resumes unattended.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (!b_focusPass)
            {
                if (mSTATE == STATE._PLAY)
                {
                    UIManager.I().Btn_Pause.onClick.Invoke();
                }
            }
            b_focusPass = false;
        }
    }
    void Update()
    {
        if(mSTATE == STATE._READY)
        {
            readyTime -= Time.deltaTime;
            // Shows whole seconds rounded up: 2.5 remaining shows 3, 0.3 shows 1.
            UIManager.I().t_ResumeCountNum.text = ((int)readyTime+1).ToString();
            if(readyTime <= 0)
            {
                mSTATE = STATE._PLAY;
                UIManager.I().t_ResumeCountNum.gameObject.SetActive(false);
            }

        }
        else if (mSTATE == STATE._PLAY)
        {
            if(b_Fever)     //bonus mode
            {
                feverTime += Time.deltaTime;
                // Bonus meteors spawn only during the base duration; any _SuperFever extra time
                // keeps fever running with no new ones.
                if(feverTime <= DataManager.I().mDEnvironment["feverModeDuration"])
                {
                    FeverMTime += Time.deltaTime;
                    if(FeverMTime >= FeverMTimeMax)
                    {
                        // Subtracting instead of zeroing carries leftover time over, keeping the
                        // spawn rate steady across uneven frames.
                        FeverMTime -= FeverMTimeMax;
                        GameObject m = ObjectPool.I().PoolOn("FeverMeteor", BaseFeverMeteor.gameObject);
                        m.SetActive(true);
                        m.GetComponent<Meteor>().mTYPE = Meteor.TYPE._BOUNS;
                        m.GetComponent<Meteor>().Birth();
                    }
                }

                // Ending fever clears the gauge, restores the normal background and music, and
                // lets remaining bonus meteors play out through AllBonusBreakMeteor.
                if(feverTime >= DataManager.I().mDEnvironment["feverModeDuration"] + superFeverTime)
                {
                    b_Fever = false;
                    feverCombo = 0;
                    FeverMTime = 0;
                    UIManager.I().ViewFeverGauge(feverCombo);

                    g_background.SetActive(true);
                    g_fever_background.SetActive(false);
                    AllBonusBreakMeteor();
                    SoundManager.I().Stop(true);
                    SoundManager.I().Play(SoundManager.Sound._BGM_gamePlay, true);
                }
                else
                    UIManager.I().ViewFeverGaugeF((DataManager.I().mDEnvironment["feverModeDuration"] + superFeverTime - feverTime) / (DataManager.I().mDEnvironment["feverModeDuration"] + superFeverTime));
            }
            else        //match 
            {
                meteorTime += Time.deltaTime;
                if (meteorTime >= meteorTimeMax)
                {
                    meteorTime -= meteorTimeMax;

                    // Drawing and removing a random entry spawns exactly the counts listed for the
                    // wave, in shuffled order.
                    int index = Random.Range(0, waitMeteorType.Count);
                    Meteor.TYPE mTYPE = waitMeteorType[index];
                    waitMeteorType.RemoveAt(index);

                    GameObject mMeteorR;

                    if (mTYPE == Meteor.TYPE._HARD)
                        mMeteorR = ObjectPool.I().PoolOn("2TouchMeteor", Base2TouchMeteor.gameObject);
                    else if (mTYPE == Meteor.TYPE._HARDAFTER)
                        mMeteorR = ObjectPool.I().PoolOn("2TouchAfterMeteor", Base2TouchAfterMeteor.gameObject);
                    else if (mTYPE == Meteor.TYPE._DIV)
                        mMeteorR = ObjectPool.I().PoolOn("DivMeteor", BaseDivMeteor.gameObject);
                    else if (mTYPE == Meteor.TYPE._DIVSUV)
                        mMeteorR = ObjectPool.I().PoolOn("DivMeteorSuv", BaseDivMeteorSuv.gameObject);
                    else if (mTYPE == Meteor.TYPE._FAST)
                        mMeteorR = ObjectPool.I().PoolOn("FastMeteor", BaseFastMeteor.gameObject);
                    else if (mTYPE == Meteor.TYPE._BOUNS)
                        mMeteorR = ObjectPool.I().PoolOn("FeverMeteor", BaseFeverMeteor.gameObject);
                    else
                        mMeteorR = ObjectPool.I().PoolOn("Meteor", BaseMeteor.gameObject);
                    mMeteorR.SetActive(true);

                    mMeteorR.GetComponent<Meteor>().mTYPE = mTYPE;
                    mMeteorR.GetComponent<Meteor>().Birth();
                    // The emptied list triggers the next wave; WaveLevelSet clamps the index, so
                    // the last wave repeats.
                    if (waitMeteorType.Count == 0)
                    {
                        nowWaveIndex++;
                        WaveLevelSet();
                    }
                }


            }
        }

        if (mSTATE == STATE._PLAY || mSTATE == STATE._TUTO)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    // True means the touch is not a miss: it hit UI, the pause button, a meteor or
                    // the planet, or came during the tutorial.
                    bool isBottomTouch = false;
                    if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                    {
                        isBottomTouch = true;
                    }
                    if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == UIManager.I().Btn_Pause.gameObject)
                    {
                        isBottomTouch = true;
                    }
                    SoundManager.I().Play(SoundManager.Sound._game_touch);

                    Ray ray = mCamera.ScreenPointToRay(Input.touches[i].position);
                    if(mSTATE == STATE._TUTO)
                    {
                        isBottomTouch = true;
                    }
                    RaycastHit hit;
                    if (Physics.SphereCast(ray, superTouchDis, out hit))
                    {
                        if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Meteor"))
                        {
                            Meteor m = hit.collider.GetComponent<Meteor>();

                            if(mSTATE == STATE._TUTO)
                            {
                                // In the tutorial only the meteor the tutorial panel points at
                                // responds; other hits are ignored.
                                if (m != null && UIManager.I().mTutorialPanel.meteor != m.gameObject)
                                    m = null;
                            }
                            if (m != null)
                            {
                                //drag를 위해 이쪽배치
                                m.Click();

                                isBottomTouch = true;                                

                                ++combo;
                                UIManager.I().ViewCombo(combo);
                                // Combo is capped for scoring: with a cap of 50, combo 57 still
                                // scores from entry 50. The first hit after a reset uses entry 1.
                                int comboR = Mathf.Min(combo, (int)DataManager.I().mDEnvironment["maxComboWhenCalculatePoint"]);
                                if (b_Fever)
                                    score += DataManager.I().mDComboPointInfo[comboR].pointWhenFeverMode;
                                else
                                    score += DataManager.I().mDComboPointInfo[comboR].point;
                                getGold += 1;

                                // Grants the heart only when combo equals parameter1 exactly and
                                // only once per Init.
                                if (I().Ability(DAbilityInfo.TYPE._ComboHeart) && !b_ComboHeart && combo == DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._ComboHeart].parameter1)
                                {
                                    b_ComboHeart = true;
                                    UIManager.I().SetHeart(++ nowHeart);
                                    UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._ComboHeart);
                                }

                                if (!b_Fever)
                                {
                                    if (m.mTYPE != Meteor.TYPE._BOUNS)
                                    {
                                        ++feverCombo;
                                        UIManager.I().ViewFeverGauge(feverCombo);
                                        if (feverCombo >= (int)DataManager.I().mDEnvironment["needComboForFeverMode"])
                                        {
                                            // With auto fever off, the full gauge waits for a
                                            // planet tap.
                                            if(b_AutoFever)
                                                FeverStart();
                                        }
                                    }
                                    // Opens the second tutorial step the first time the gauge
                                    // fills, if it has not been shown.
                                    if (!UIManager.I().mTutorialPanel.tuto2 && feverCombo >= (int)DataManager.I().mDEnvironment["needComboForFeverMode"])
                                        UIManager.I().mTutorialPanel.Tuto2Start();
                                }
                            }
                        }
                        else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Planet"))
                        {
                            isBottomTouch = true;
                            if (!b_Fever && feverCombo >= (int)DataManager.I().mDEnvironment["needComboForFeverMode"])
                            {
                                if (!b_AutoFever)
                                    FeverStart();
                            }
                        }
                    }

                    // A miss costs the combos only outside fever.
                    if (isBottomTouch == false && b_Fever == false)
                    {
                        bool missDefence = false;;
                        if (Ability(DAbilityInfo.TYPE._MissDefense))
                        {
                            // Percentage roll: a parameter1 of 30 saves roughly 30% of misses.
                            if (Random.Range(0f, 100f) <= DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._MissDefense].parameter1)
                            {
                                missDefence = true;
                                UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._MissDefense);
                            }
                        }

                        bool comboDefence = false;
                        // Combo defense is rolled only when miss defense failed; both keep the
                        // combos and differ only in the message shown.
                        if(!missDefence)
                        {
                            if (Ability(DAbilityInfo.TYPE._ComboDefense))
                            {
                                if (Random.Range(0f, 100f) <= DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._ComboDefense].parameter1)
                                {
                                    comboDefence = true;
                                    UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._ComboDefense);
                                }
                            }
                        }
                        if (!missDefence && !comboDefence)
                        {
                            combo = 0;
                            feverCombo = 0;
                            UIManager.I().ViewCombo(0);
                            UIManager.I().ViewFeverGauge(0);
                        }
                    }
                }
            }
        }
    }

    //피버 스타트..
    public void FeverStart()
    {
        b_Fever = true;
        feverTime = 0;
        g_background.SetActive(false);
        g_fever_background.SetActive(true);
        AllBreakMeteor();
        // A second sweep 0.1 s later also breaks whatever meteors exist at that moment.
        Invoke("AllBreakMeteor", 0.1f);

        if(Ability(DAbilityInfo.TYPE._FeverBonus))
        {
            score += (int)Random.Range(DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._FeverBonus].parameter1, DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._FeverBonus].parameter2);
            UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._FeverBonus);
        }

        if(Ability(DAbilityInfo.TYPE._SuperFever))
        {
            UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._SuperFever);
        }

        UIManager.I().ViewCombo(combo);
        SoundManager.I().Stop(true);
        SoundManager.I().Play(SoundManager.Sound._BGM_fever, true);
        SoundManager.I().Play(SoundManager.Sound._game_feverStart);
    }

    /// <summary>
    /// Breaks each meteor found, scoring it like a normal hit at the non-fever point value and
    /// adding one gold each.
    /// </summary>
    void AllBreakMeteor()
    {
        Meteor[] m = FindObjectsOfType<Meteor>();
        for (int i = 0; i < m.Length; ++i)
        {
            ++combo;
            int comboR = Mathf.Min(combo, (int)DataManager.I().mDEnvironment["maxComboWhenCalculatePoint"]);
            score += DataManager.I().mDComboPointInfo[comboR].point;
            getGold += 1;
            m[i].Click();
            SoundManager.I().Play(SoundManager.Sound._game_destroy);
        }
    }

    void AllBonusBreakMeteor()
    {
        Meteor[] m = FindObjectsOfType<Meteor>();
        for (int i = 0; i < m.Length; ++i)
        {
            if (m[i].mTYPE == Meteor.TYPE._BOUNS)
            {
                m[i].GetComponent<Animation>().Play("fever_stop");
                // Bonus meteors play their stop animation and return to the "FeverMeteor" pool
                // half a second later.
                StartCoroutine(ObjectPool.I().DelayOff("FeverMeteor", m[i].gameObject, 0.5f));
                SoundManager.I().Play(SoundManager.Sound._game_destroy_bonus);
            }
        }
    }

    /// <summary>
    /// Picks the touch effect by meteor type; _FAST, _HARDAFTER and normal meteors share the
    /// default effect. The effect is placed at the meteor.
    /// </summary>
    public void TouchBrokenEff(Meteor mMeteor)
    {
        GameObject gg = null;

        if (mMeteor.mTYPE == Meteor.TYPE._DIV || mMeteor.mTYPE == Meteor.TYPE._DIVSUV)
        {
            gg = ObjectPool.I().PoolOn("TouchBrokenDivEff", g_TouchBrokenDivEff, 5);
        }
        else if (mMeteor.mTYPE == Meteor.TYPE._HARD)
        {
            gg = ObjectPool.I().PoolOn("TouchBroken2TouchEff", g_TouchBroken2TouchEff, 5);
        }
        else if (mMeteor.mTYPE == Meteor.TYPE._BOUNS)
        {
            gg = ObjectPool.I().PoolOn("TouchBrokenFeverEff", g_TouchBrokenFeverEff, 5);
        }
        else
        {
            gg = ObjectPool.I().PoolOn("TouchBrokenEff", g_TouchBrokenEff, 5);

        }
        if (gg != null)
        {
            gg.SetActive(true);
            gg.transform.position = mMeteor.transform.position;
        }
    }
    //브레이크 이펙트
    public void BrokenEff(Meteor mMeteor)
    {
        GameObject gg = null;
        
        if (mMeteor.mTYPE == Meteor.TYPE._DIV || mMeteor.mTYPE == Meteor.TYPE._DIVSUV)
        {
            gg = ObjectPool.I().PoolOn("BrokenDivEff", g_BrokenDivEff, 5);
        }
        else if (mMeteor.mTYPE == Meteor.TYPE._HARD)
        {
            gg = ObjectPool.I().PoolOn("Broken2TouchEff", g_Broken2TouchEff, 5);
        }
        else if (mMeteor.mTYPE == Meteor.TYPE._BOUNS)
        {
            gg = ObjectPool.I().PoolOn("BrokenFeverEff", g_BrokenFeverEff, 5);
        }
        else
        {
            gg = ObjectPool.I().PoolOn("BrokenEff", g_BrokenEff, 5);
        }
        if (gg != null)
        {
            gg.SetActive(true);
            gg.transform.position = mMeteor.transform.position;
        }
    }

    int preWaveIndex;
    int preWaveLv;
    public void WaveLevelSet()
    {
        // Clamps past the last entry: with 30 waves, index 30 becomes 29.
        if (nowWaveIndex + 1 > DataManager.I().mDWaveInfo.mData.Count)
        {
            nowWaveIndex = DataManager.I().mDWaveInfo.mData.Count - 1;
        }

        if (preWaveIndex != nowWaveIndex)
        {
            preWaveIndex = nowWaveIndex;
            // Keeps the player's best wave index as a record.
            if(UserData.I().maxWave < nowWaveIndex)
                UserData.I().maxWave = nowWaveIndex;
        }

        DWaveInfo.data nowWave = DataManager.I().mDWaveInfo[nowWaveIndex];
        meteorTime                  = 0;
        // Spreads the wave's meteors evenly over its play time: 20 seconds for 10 + 5 + 3 + 2
        // meteors gives one every 1 second.
        meteorTimeMax               = nowWave.playTime / (nowWave.basicMeteorCount + nowWave.divisionMeteorCount + nowWave.fastMeteorCount + nowWave.hardMeteorCount);
        waitMeteorType              = new List<Meteor.TYPE>();

        for (int i = 0; i < nowWave.basicMeteorCount; ++i)
        {
            waitMeteorType.Add(Meteor.TYPE._NORAML);
        }
        for (int i = 0; i < nowWave.divisionMeteorCount; ++i)
        {
            waitMeteorType.Add(Meteor.TYPE._DIV);
        }
        for (int i = 0; i < nowWave.fastMeteorCount; ++i)
        {
            waitMeteorType.Add(Meteor.TYPE._FAST);
        }
        for (int i = 0; i < nowWave.hardMeteorCount; ++i)
        {
            waitMeteorType.Add(Meteor.TYPE._HARD);
        }


        // Several wave entries can share a level; the next-wave notice appears only when the level
        // changes, and never for index 0.
        if (preWaveLv != nowWave.level)
        {
            preWaveLv = nowWave.level;
            if (nowWaveIndex != 0)
            {
                UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._NextWave);
            }
        }
        UIManager.I().t_Wave.text = "Wave " + nowWave.level;
    }
    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Lazily finds the scene instance; returns null when none exists.
    /// </summary>
    public static GameManager I()
    {
        if (_instance != null)
            return _instance;

        _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
        if (_instance == null)
        {

        }   //생성실패
        return _instance;
    }

    #region ObjectPooling

    /// <summary>
    /// Keys must match those used with PoolOn in Update, so each meteor goes back to the pool it
    /// came from.
    /// </summary>
    public void MeteorPoolOff(Meteor m)
    {

        if (m.mTYPE == Meteor.TYPE._HARD)
            ObjectPool.I().PoolOff("2TouchMeteor", m.gameObject);
        else if (m.mTYPE == Meteor.TYPE._HARDAFTER)
            ObjectPool.I().PoolOff("2TouchAfterMeteor", m.gameObject);
        else if (m.mTYPE == Meteor.TYPE._DIV)
            ObjectPool.I().PoolOff("DivMeteor", m.gameObject);
        else if (m.mTYPE == Meteor.TYPE._DIVSUV)
            ObjectPool.I().PoolOff("DivMeteorSuv", m.gameObject);
        else if (m.mTYPE == Meteor.TYPE._FAST)
            ObjectPool.I().PoolOff("FastMeteor", m.gameObject);
        else if (m.mTYPE == Meteor.TYPE._BOUNS)
            ObjectPool.I().PoolOff("FeverMeteor", m.gameObject);
        else
            ObjectPool.I().PoolOff("Meteor", m.gameObject);
    }
    #endregion

    /// <summary>
    /// True when either ability slot of the current planet or the player's bonus ability equals the
    /// given type.
    /// </summary>
    public bool Ability(DAbilityInfo.TYPE index)
    {
        if (DataManager.I().mDPlanetInfo[UserData.I().nowPlanet].ability1ID == (int)index)
            return true;
        if (DataManager.I().mDPlanetInfo[UserData.I().nowPlanet].ability2ID == (int)index)
            return true;
        if (UserData.I().mBonusAbility == index)
            return true;
        return false;
    }
    /// <summary>
    /// Touch radius before Init sets it from the _SuperTouch ability.
    /// </summary>
    float superTouchDis = 0.01f;
}
