/*
 * Plays background music and sound effects from one persistent instance that pools AudioSources on
 * its own GameObject, next to an AudioListener it adds if missing. Music and effects share that
 * pool of at most 16 sources. A source marked ignoreListenerVolume counts as music, which is how
 * SetMusicVolume and IsMusicPlaying tell the two apart, while SetSoundVolume drives effects
 * through the global AudioListener.volume. Music rotates through two track lists using static
 * indices, and each public Play method plays one clip. The countdown and crown treasure effects
 * use their own serialized sources so they can be restarted and stopped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZenneNixSoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; Instance returns null before that.
    /// </summary>
    private static ZenneNixSoundManager _manager;

    public AudioClip m_Music;

    public List<AudioClip> m_TopMusicList;
    public List<AudioClip> m_BattleMusicList;

    public AudioClip m_BattleMusic;
    public AudioClip m_BossMusic;

    public AudioClip m_ButtonClick;
    public AudioClip m_PutBlock;

	public AudioClip m_ID4_Gold;
	public AudioClip m_ID5_Result;
	public AudioClip m_ID6_Lose;
    public AudioClip m_ID7_Treasure;
    public AudioClip m_ID8_BattleButton;
    public AudioClip m_ID9_MissionRewardGet;
    public AudioClip m_ID10_Surround_NoFlag;
    public AudioClip m_ID19_Surround_WithFlag;
    public AudioClip m_ID11_CountDown;
    public AudioClip m_ID12_PutBlock;
    public AudioClip m_ID13_FireSkill;
    public AudioClip m_ID14_FlagSkill;
    public AudioClip m_ID15_CleanSkill;
    public AudioClip m_ID16_PaintSkill;
    public AudioClip m_ID17_RotateBlock;
    public AudioClip m_ID20_Win;
    public AudioClip m_ID21_CellMove;
    public AudioClip m_ID22_TreasureLv1;
    public AudioClip m_ID23_TreasureLv3;
    public AudioClip m_ID24_TreasureLv2;
    public AudioClip m_ID25_TreasureBox;
    [SerializeField]
    private AudioSource countDownSource;
    [SerializeField]
    private AudioSource crownTreasureSource;
    public AudioClip m_ID26_CrownTreasure;
    public AudioClip m_ID27_CannotPutBlock;
    public AudioClip m_ID28_ShopBlockSkill1;
    public AudioClip m_ID29_ShopBlockSkill2;
    public AudioClip m_ID30_TurnChange;
    public AudioClip m_ID31_BrokenBlock;

    private AudioSource preAudioSource;

    private AudioListener pAudioListener;

    public int m_MaxAudioSource = 8;
    /// <summary>
    /// These indices are static, so the rotation position survives scene loads.
    /// </summary>
    public static int index = 0;
    public static int battleIndex = 0;

    public float m_SoundVolume = 1f;
    public float m_MusicVolume = 0.6f;

    public static ZenneNixSoundManager Instance()
    {
        return _manager;
    }

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads, while any later copy
    /// destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (_manager == null)
        {
            _manager = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _manager)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        InitAudioListener();
        // Starts the top-screen rotation only when no music-marked source is already playing.
        if(!IsMusicPlaying()){
            PlayNormalMusic();
        }
    }

    /// <summary>
    /// The pool lives on this GameObject, so the listener is added here when it is missing.
    /// </summary>
    private void InitAudioListener()
    {
        pAudioListener = gameObject.GetComponent<AudioListener>();
        
        if (pAudioListener == null)
        {
            pAudioListener = gameObject.AddComponent<AudioListener>();
        }

    }
    /// <summary>
    /// Reuses the first idle source, or adds one while fewer than 16 exist; when all 16 are busy
    /// the track is skipped. Nothing plays when sound is off.
    /// </summary>
    private void PlayMusic(AudioClip clip, bool loop = true, float musicVolume = 0.6f)
    {
        if (!SoundSettingManager.Instance().IsSoundOn())
        {
            return;
        }

        if (clip == null)
        {
            return;
        }

        if (pAudioListener != null)
        {
            bool found = false;

            AudioSource[] sources = pAudioListener.gameObject.GetComponents<AudioSource>();

            if (sources.Length > 0)
            {
                for (int i = 0; i < sources.Length; i++)
                {
                    if (!sources[i].isPlaying)
                    {
                        sources[i].volume = musicVolume;
                        sources[i].loop = loop;
                        sources[i].clip = clip;
                        // Marks the source as music, so AudioListener.volume does not scale it and
                        // SetMusicVolume will update it.
                        sources[i].ignoreListenerVolume = true;
                        sources[i].playOnAwake = false;
                        sources[i].Play();
                        preAudioSource = sources[i];
                        found = true;
                        break;
                    }
                }
            }

            //如果数量不够，则添加对应的Source

            if (!found && sources.Length < 16)
            {
                AudioSource source = pAudioListener.gameObject.AddComponent<AudioSource>();
                source.volume = musicVolume;
                source.loop = loop;
                source.clip = clip;
                source.ignoreListenerVolume = true;
                source.playOnAwake = false;
                source.Play();
                preAudioSource = source;
            }
        }
    }


    /// <summary>
    /// Stops every playing source in the pool, including effects that are still sounding.
    /// </summary>
    public void StopMusic()
    {
        Debug.Log("StopMusic"+System.DateTime.Now);
        if (pAudioListener != null)
        {
            bool found = false;

            AudioSource[] sources = pAudioListener.gameObject.GetComponents<AudioSource>();

            if (sources.Length > 0)
            {
                for (int i = 0; i < sources.Length; i++)
                {
                    if (sources[i].isPlaying)
                    {
                        sources[i].Stop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Effects take an idle source or add one under the same cap of 16; with effects off or the
    /// pool full, nothing plays.
    /// </summary>
    private void PlaySoundOneShot(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        if (!SoundSettingManager.Instance().IsEffectOn())
        {
            return;
        }
		
        if (pAudioListener != null)
        {
            bool found = false;

            AudioSource[] sources = pAudioListener.gameObject.GetComponents<AudioSource>();

            if (sources.Length > 0)
            {
                for (int i = 0; i < sources.Length; i++)
                {
                    if (!sources[i].isPlaying)
                    {
                        // Since ignoreListenerVolume is false, AudioListener.volume, which
                        // SetSoundVolume sets to the same value, also scales this source: at 0.5
                        // the effect plays at 0.25.
                        sources[i].volume = m_SoundVolume;
                        // PlayOneShot does not set clip or loop, so a reused former music source
                        // keeps its old clip; it no longer counts as music.
                        sources[i].ignoreListenerVolume = false;
                        sources[i].PlayOneShot(clip);
                        found = true;
                        break;
                    }
                }
            }

            //如果数量不够，则添加对应的Source
            if (!found && sources.Length < 16)
            {
                // A newly added source keeps the default ignoreListenerVolume of false, so it
                // counts as an effect source.
                AudioSource source = pAudioListener.gameObject.AddComponent<AudioSource>();
                source.playOnAwake = false;
                source.volume = m_SoundVolume;
                source.PlayOneShot(clip);
            }
        }
    }

    /// <summary>
    /// Updates only music-marked sources found on the first AudioListener in the scene, not on the
    /// cached one.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        m_MusicVolume = volume;

        AudioListener listener = FindObjectOfType<AudioListener>();

        if (listener != null)
        {
            AudioSource[] sources = listener.gameObject.GetComponents<AudioSource>();

            if (sources.Length > 0)
            {
                for (int i = 0; i < sources.Length; i++)
                {
                    if (sources[i].ignoreListenerVolume)
                    {
                        sources[i].volume = volume;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A playing countdown or crown source also counts as music here if it sits on the listener's
    /// GameObject, since it is marked ignoreListenerVolume.
    /// </summary>
    public bool IsMusicPlaying()
    {
        AudioListener listener = FindObjectOfType<AudioListener>();

        if (listener != null)
        {
            AudioSource[] sources = listener.gameObject.GetComponents<AudioSource>();

            if (sources.Length > 0)
            {
                for (int i = 0; i < sources.Length; i++)
                {
                    if (sources[i].ignoreListenerVolume)
                    {
                        if (sources[i].isPlaying)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public void SetSoundVolume(float volume)
    {
        m_SoundVolume = volume;
        // AudioListener.volume is global and scales every source except those marked
        // ignoreListenerVolume.
        AudioListener.volume = volume;
    }

    public void PlayNormalMusic()
    {
        StopMusic();
        // The list must be non-empty. With three tracks, successive calls play 0, 1, 2, 0, and so
        // on; PlayMusic's default volume of 0.6 is used.
        AudioClip music = m_TopMusicList[index];
        index = (index + 1) % m_TopMusicList.Count;
        PlayMusic(music);
    }

    public void PlayBattleMusic()
    {
        StopMusic();
        Debug.Log("PlayBattleMusic");
        AudioClip music = m_BattleMusicList[battleIndex];
        // Battle tracks rotate the same way, using their own index.
        battleIndex = (battleIndex + 1) % m_BattleMusicList.Count;
        PlayMusic(music);
    }

    public void PlayBossMusic()
    {
        StopMusic();
        PlayMusic(m_BossMusic);
    }

    /// <summary>
    /// Each of these wrappers passes one clip to PlaySoundOneShot, and an unassigned clip plays
    /// nothing.
    /// </summary>
    public void PlaySoundClick()
    {
        PlaySoundOneShot(m_ButtonClick);
    }

    public void PlayPutBlock()
    {
        PlaySoundOneShot(m_PutBlock);
    }

	public void PlayID4Gold()
	{
		PlaySoundOneShot(m_ID4_Gold);
	}

	public void PlayID5Result()
	{
		PlaySoundOneShot(m_ID5_Result);
	}

	public void PlayID6Lose()
	{
		PlaySoundOneShot(m_ID6_Lose);
	}
	
	public void PlayID24_TreasureLv2()
	{
		PlaySoundOneShot(m_ID24_TreasureLv2);
	}

    public void PlayID8BattleButton()
    {
        PlaySoundOneShot(m_ID8_BattleButton);
    }

    public void PlayID9MissionRewardGet()
    {
        PlaySoundOneShot(m_ID9_MissionRewardGet);
    }
    public void PlayID10_Surround_NoFlag()
    {
        PlaySoundOneShot(m_ID10_Surround_NoFlag);
    }
    public void PlayID19_Surround_WithFlag()
    {
        PlaySoundOneShot(m_ID19_Surround_WithFlag);
    }


    /// <summary>
    /// Uses a dedicated source, so a repeat call restarts the countdown from 0 instead of layering
    /// it, and StopID11_CountDown can cut it off. Because ignoreListenerVolume is set,
    /// m_SoundVolume applies only once.
    /// </summary>
    public void PlayID11_CountDown()
    {
        if (!SoundSettingManager.Instance().IsEffectOn())
        {
            return;
        }
        countDownSource.volume = m_SoundVolume;
        countDownSource.loop = false;
        countDownSource.clip = m_ID11_CountDown;
        countDownSource.ignoreListenerVolume = true;
        countDownSource.playOnAwake = false;
        countDownSource.time = 0;
        countDownSource.Play();
    }
    public void StopID11_CountDown()
    {
        countDownSource.Stop();
    }

    public void PlayID12_PutBlock()
    {
        PlaySoundOneShot(m_ID12_PutBlock);
    }

    public void PlayID13_FireSkill()
    {
        PlaySoundOneShot(m_ID13_FireSkill);
    }
    public void PlayID14_FlagSkill()
    {
        PlaySoundOneShot(m_ID14_FlagSkill);
    }
    public void PlayID15_CleanSkill()
    {
        PlaySoundOneShot(m_ID15_CleanSkill);
    }
    public void PlayID16_PaintSkill()
    {
        PlaySoundOneShot(m_ID16_PaintSkill);
    }
    public void PlayID17_RotateBlock()
    {
        PlaySoundOneShot(m_ID17_RotateBlock);
    }

    public void PlayID20Win()
    {
        PlaySoundOneShot(m_ID20_Win);
    }
    public void PlayID21_CellMove()
    {
        PlaySoundOneShot(m_ID21_CellMove);
    }

    public void PlayID22_TreasureLv1()
    {
        PlaySoundOneShot(m_ID22_TreasureLv1);
    }
    public void PlayID23_TreasureLv3()
    {
        PlaySoundOneShot(m_ID23_TreasureLv3);
    }
    public void PlayID25_TreasureBox()
    {
        PlaySoundOneShot(m_ID25_TreasureBox);
    }
    
    /// <summary>
    /// Uses the same dedicated-source pattern as the countdown, so it can be restarted and stopped
    /// the same way.
    /// </summary>
    public void PlayID26_CrownTreasure()
    {
        if (!SoundSettingManager.Instance().IsEffectOn())
        {
            return;
        }
        crownTreasureSource.volume = m_SoundVolume;
        crownTreasureSource.loop = false;
        crownTreasureSource.clip = m_ID26_CrownTreasure;
        crownTreasureSource.ignoreListenerVolume = true;
        crownTreasureSource.playOnAwake = false;
        crownTreasureSource.time = 0;
        crownTreasureSource.Play();
    }
    public void StopID26_CrownTreasure()
    {
        crownTreasureSource.Stop();
    }
    /// <summary>
    /// The remaining wrappers follow the same one-clip pattern through the shared pool.
    /// </summary>
    public void PlayID27_CannotPutBlock()
    {
        PlaySoundOneShot(m_ID27_CannotPutBlock);
    }
    public void PlayID28_ShopBlockSkill1()
    {
        PlaySoundOneShot(m_ID28_ShopBlockSkill1);
    }
    public void PlayID29_ShopBlockSkill2()
    {
        PlaySoundOneShot(m_ID29_ShopBlockSkill2);
    }
    public void PlayID30_TurnChange()
    {
        PlaySoundOneShot(m_ID30_TurnChange);
    }
    public void PlayID31_BrokenBlock()
    {
        PlaySoundOneShot(m_ID31_BrokenBlock);
    }

}
