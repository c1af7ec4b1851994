/*
 * A singleton component that picks the display language in Awake and holds the game's data tables.
 * Awake does not build the tables: they stay null until Load constructs them. Load also marks the
 * object to survive scene loads. The language comes from PlayerPrefs or, on first run, from the
 * system language, and DStringTable reads it on each lookup.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {
    public enum LANGUAGE
    {
        _KOR,
        _ENG
    }
    static DataManager _instance;
    public DAbilityInfo mDAbilityInfo;       //어빌리티 테이블
    public DComboPointInfo mDComboPointInfo;     //돌 파괴 시 포인트
    public DEnvironment mDEnvironment;      //자주 변경 될 수 있는 임의의 환경 설정값
    public DPlanetInfo mDPlanetInfo;       //유성 정보
    public DStringTable mDStringTable;  //다국어 텍스트 처리 테이블
    public DWaveInfo mDWaveInfo;      //웨이브 테이블
    public LANGUAGE mLANGUAGE;

    /// <summary>
    /// Returns the cached instance, otherwise finds one in the scene, otherwise creates a
    /// GameObject named "DataManager" with this component.
    /// </summary>
    public static DataManager I()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(DataManager)) as DataManager;
            if (!_instance)
            {
                var container = new GameObject();
                _instance = container.AddComponent<DataManager>();
                container.name = "DataManager";
            }
        }
        return _instance;
    }
    void OnDestroy()
    {
        _instance = null;
    }
    private void Start()
    {
        
    }
    void Awake () {
        // -1 means no language has been saved yet. A saved value is cast back to LANGUAGE, where 0
        // is _KOR and 1 is _ENG.
        int lang = PlayerPrefs.GetInt("LANGUAGE", -1);
        if (lang == -1)
        {
            SystemLanguage sLang = Application.systemLanguage;
            //영어로 나오도록
            if (sLang == SystemLanguage.Korean)
            {
                // Korean systems get _KOR and every other system language gets _ENG. The choice is
                // saved so later launches skip this branch.
                mLANGUAGE = LANGUAGE._KOR;
            }
            else
            {
                mLANGUAGE = LANGUAGE._ENG;
            }
            PlayerPrefs.SetInt("LANGUAGE", (int)DataManager.I().mLANGUAGE);
            PlayerPrefs.Save();
        }
        else {
            mLANGUAGE = (LANGUAGE)lang;
        }
    }

    public void Load()
    {
        // Each constructor reads its JSON asset right away, so calling Load again rebuilds every
        // table from Resources.
        mDAbilityInfo = new DAbilityInfo();
        mDComboPointInfo = new DComboPointInfo();
        mDEnvironment = new DEnvironment();
        mDPlanetInfo = new DPlanetInfo();
        mDStringTable = new DStringTable();
        mDWaveInfo = new DWaveInfo();
        DontDestroyOnLoad(gameObject);
    }
    void Update () {
		
	}
}
