/*
 * Keeps one persistent sound player that maps each Sound value to a clip and plays it on a growing
 * pool of AudioSource components on its own object. Looped playback is treated as music and
 * one-shot playback as effects, each gated by its own preference flag loaded in Awake. AllPause
 * records the sources it pauses, and Play will not reuse them until AllRePlay runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance; 

    public enum Sound
    { 
        _NONE = -1,

        _BGM_main,
        _BGM_gamePlay,
        _BGM_fever,
        _BGM_gameResult,

        _ui_addPlanet,
        _ui_gamePlay,
        _ui_basic,
        _ui_addAbility,

        _game_touch,
        _game_destroy,
        _game_destroy_bonus,
        _game_notice,
        _game_bestScore,
        _game_feverStart,        

        _End,
    }

    public List<AudioClip> AudioClipList;

    public Dictionary<Sound, AudioClip> soundDic = new Dictionary<Sound, AudioClip>();

    List<AudioSource> mAudioSource = new List<AudioSource>();

    List<AudioSource> pauseList = new List<AudioSource>();

    public bool b_Sound_BGM = true;
    public bool b_Sound_EFF = true;

    public static SoundManager I()
    {
        if (!_instance)
        {
            // The instance is found by a scene search and cached; OnDestroy clears the cache so
            // the next call searches again.
            _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        }

        return _instance;
    }

    // 게임 오브젝트가 파괴될 때, 할당된 메모리 해소

    void OnDestroy()
    {
        _instance = null;
    }


    public void Awake()
    {
        SoundManager[] obj = FindObjectsOfType(typeof(SoundManager)) as SoundManager[];
        // A second instance destroys itself at Awake, leaving the one that survived the scene
        // load.
        if (obj != null && obj.Length > 1)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        // Preferences are stored as the strings true or false, and they default to true when
        // absent.
        b_Sound_EFF = bool.Parse(PlayerPrefs.GetString("b_Sound_EFF", "true"));
        b_Sound_BGM = bool.Parse(PlayerPrefs.GetString("b_Sound_BGM", "true"));
        for (int n = 0; n < (int)Sound._End; n++)
        {
            // AudioClipList is read by position, so it needs at least 14 clips in enum order, from
            // _BGM_main at 0 through _game_feverStart at 13.
            soundDic.Add((Sound)n, AudioClipList[n]);
        }

        for (int n = 0; n < 3; n++)
            MakeAudioSource();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void MakeAudioSource()
    {
        AudioSource aS = gameObject.AddComponent<AudioSource>();
        aS.playOnAwake = false;
        mAudioSource.Add(aS);
    }

    public void Play(Sound mSound, bool b_loop = false)
    {
        if (b_loop && !b_Sound_BGM) return;
        if (!b_loop && !b_Sound_EFF) return; 
        
        int audioSourceIndex = 0;
        if (mAudioSource.Count == 0) MakeAudioSource();
        // Picks the first source that is neither playing nor held by a pause. When every source is
        // busy, the index reaches the end of the list and a new source is added for it.
        while (mAudioSource[audioSourceIndex].isPlaying || pauseList.Contains(mAudioSource[audioSourceIndex]))
        {
            audioSourceIndex++;
            if (audioSourceIndex >= mAudioSource.Count)
                MakeAudioSource();
        }

        int sameClipNum = 0;
        for (int n = 0; n < mAudioSource.Count; n++)
        {
            if (mAudioSource[n].isPlaying && mAudioSource[n].clip == soundDic[mSound])
                sameClipNum++;
        }

        // A looped clip that is already playing is not started again. An effect already playing on
        // more than five sources is dropped, so at most six copies overlap.
        if (b_loop && sameClipNum > 0) return;
        if (!b_loop && sameClipNum > 5) return;

        mAudioSource[audioSourceIndex].loop = b_loop;
        mAudioSource[audioSourceIndex].clip = soundDic[mSound];
        mAudioSource[audioSourceIndex].volume = 1f;
        mAudioSource[audioSourceIndex].Play();
    }


    public void Stop(bool loopOnly = true)
    {
        for(int n=0; n<mAudioSource.Count; n++)
        {
            // By default only the looping sources, the music, are stopped; passing false stops the
            // effects too.
            if(loopOnly)
            { 
                if(mAudioSource[n].loop)
                    mAudioSource[n].Stop();
            }
            else
                mAudioSource[n].Stop();
        }
    }

    public void AllPause()
    {
        pauseList = new List<AudioSource>();
        for (int n=0; n<mAudioSource.Count; n++)
        {
            if(mAudioSource[n].isPlaying)
            {
                mAudioSource[n].Pause();
                pauseList.Add(mAudioSource[n]);
                print(mAudioSource[n].clip.name);
            }
        }
    }

    public void AllRePlay()
    {
        for (int n = 0; n < pauseList.Count; n++)
        {
            print(pauseList[n].clip.name);
            pauseList[n].Play();
        }
        // Clearing the list lets Play reuse these sources again.
        pauseList.Clear();
    }
}
