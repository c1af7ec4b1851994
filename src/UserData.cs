/*
 * Holds the player's saved progress in memory and mirrors each change to PlayerPrefs at once,
 * because every setter writes and saves its key. Awake loads the data tables first, then reads
 * each value back through the setters, which write it again. It then rebuilds the list of unlocked
 * planets from indexed keys and refreshes the planet-point label. Start restarts the main music,
 * signs in to Google Play Games and reports the best score to the leaderboard whether or not the
 * sign-in succeeded. AddGetPlanet is the only path that adds planets, and it keeps the count key
 * and the label in step.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms
    ;

public class UserData : MonoBehaviour
{
    private static UserData _instance;
    /// <summary>
    /// Finds and caches the first UserData in the scene, and returns null if there is none.
    /// </summary>
    public static UserData I()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(UserData)) as UserData;

            if (!_instance)
            {

            }
        }
        return _instance;
    }

    private void OnDestroy()
    {
        // Clearing the cache makes I() search again once this object is gone.
        _instance = null;
    }
    public int nowPlanet = 1;
    int _gold;
    public int gold {
        get { return _gold; }
        set { _gold = value;
            PlayerPrefs.SetInt("gold", value);
            PlayerPrefs.Save();
        } 
    }

    int _bestScore;
    public int bestScore
    {
        get { return _bestScore; }
        set { _bestScore = value;
            PlayerPrefs.SetInt("bestScore", value);
            PlayerPrefs.Save();
        }
    }

    int _ADPoint;
    public int ADPoint
    {
        get { return _ADPoint; }
        set { _ADPoint = value;
            PlayerPrefs.SetInt("ADPoint", value);
            PlayerPrefs.Save();
        }
    }

    public List<int> getPlanet;

    /// <summary>
    /// Base points plus a fixed amount per unlocked planet; for example, a base of 10, 5 per planet
    /// and three planets give 10 + 3 * 5 = 25.
    /// </summary>
    public float PlanetPoint
    {
        get
        {
            return DataManager.I().mDEnvironment["basicPlanetPoint"] + getPlanet.Count * DataManager.I().mDEnvironment["planetPointPerPlanet"];
        }
    }

    public DAbilityInfo.TYPE mBonusAbility;
    int _maxWave;
    public int maxWave
    {
        get { return _maxWave; }
        set { _maxWave = value; 
            PlayerPrefs.SetInt("maxWave", value);
            PlayerPrefs.Save();
        }
    }
    void Awake()
    {
        DataManager.I().Load();

        gold = PlayerPrefs.GetInt("gold", 0);
        bestScore = PlayerPrefs.GetInt("bestScore", 0);
        ADPoint = PlayerPrefs.GetInt("ADPoint", 0);
        // maxWave starts at 10 when nothing has been saved yet.
        maxWave = PlayerPrefs.GetInt("maxWave", 10);

        int planetCount = PlayerPrefs.GetInt("PlanetCount", 0);
        // No saved count means a first run, so planet 1 is unlocked through AddGetPlanet, which
        // also writes the keys.
        if(planetCount == 0)
        {
            getPlanet = new List<int>();
            AddGetPlanet(1);
        }
        else
        {
            getPlanet = new List<int>();
            for(int i = 0; i < planetCount; i++)
            {
                int newPlanet = PlayerPrefs.GetInt("getPlanet" + i, 0);
                // Zero is GetInt's value for a missing key, so a missing or zero entry is skipped
                // rather than added.
                if (newPlanet != 0)
                {
                    getPlanet.Add(newPlanet);
                }
            }
        }

        // The list must be built before this line, since PlanetPoint reads its count.
        UIManager.I().mMainTopPanel.t_PlanetPointValue.text = PlanetPoint.ToString();

        nowPlanet = PlayerPrefs.GetInt("nowPlanet", 1);
        AdControll.I().BannerLoad();
    }

    void Start()
    {
        SoundManager.I().Stop(true);
        SoundManager.I().Play(SoundManager.Sound._BGM_main, true);
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => {
            print("google Login " + success);
            Social.ReportScore(UserData.I().bestScore, GPGSIds.leaderboard_best_score, (bool result) => {
            });
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Duplicate indexes are ignored. A new planet is stored under getPlanet plus its position, so
    /// the third planet goes to getPlanet2, and Awake reads keys 0 to PlanetCount-1 back in order.
    /// The count, the save and the label run even for a duplicate.
    /// </summary>
    public void AddGetPlanet(int index)
    {
        if (getPlanet.Contains(index) == false)
        {
            getPlanet.Add(index);
            PlayerPrefs.SetInt("getPlanet"+ (getPlanet.Count -1), index);
        }
        PlayerPrefs.SetInt("PlanetCount", getPlanet.Count);
        PlayerPrefs.Save();

        UIManager.I().mMainTopPanel.t_PlanetPointValue.text = PlanetPoint.ToString();
    }
}
