/*
 * Runs as a lazily created audio singleton that loads sound, music and vibration settings from
 * PlayerPrefs and writes every change back at once. It plays background music and one-shot sound
 * effects from serialized clip lists looked up by id. The music switch setter starts or stops the
 * music source immediately, while BGM swaps the track only when the id changes.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource soundSource;
    [SerializeField] private BGMClip[] bgmtrack;
    [SerializeField] private Audio[] soundtrack;

    private bool _SoundSwitch;
    public bool SoundSwitch 
    { 
        get => _SoundSwitch; 
        set
        {
            _SoundSwitch = value;
            PlayerPrefs.SetInt("SoundSwitch", value ? 1 : 0);
        }
    }

    private float _SoundVoice;
    public float SoundVoice
    {
        get => _SoundVoice;
        set
        {
            _SoundVoice = value;
            PlayerPrefs.SetFloat("SoundVoice", value);
        }
    }

    private bool _MusicSwitch;
    public bool MusicSwitch
    {
        get => _MusicSwitch;
        set
        {
            _MusicSwitch = value;
            PlayerPrefs.SetInt("MusicSwitch", value ? 1 : 0);
            if (value) musicSource.Play();
            else musicSource.Stop();
        }
    }

    private float _MusicVoice;
    public float MusicVoice
    {
        get => _MusicVoice;
        set
        {
            _MusicVoice = value;
            PlayerPrefs.SetFloat("MusicVoice", value);
            musicSource.volume = Array.Find(bgmtrack, (BGMClip A) => A.id == bgm).volume * value;
        }
    }

    private BGM_ID bgm;
    public BGM_ID BGM
    {
        get => bgm;
        set
        {
            if (bgm != value)
            {
                bgm = value;
                musicSource.Stop();

                // If no entry or clip matches, the previous clip stays on the source and is
                // replayed when music is on.
                BGMClip item = Array.Find(bgmtrack, (BGMClip A) => {
                    return A.id == value;
                });
                if (item != null && item.clip != null)
                {
                    musicSource.clip = item.clip;
                    musicSource.volume = item.volume * MusicVoice;
                }

                if (MusicSwitch)
                    musicSource.Play();
            }
        }
    }

    private bool _VibrateSwitch;
    public bool VibrateSwitch
    {
        get => _VibrateSwitch;
        set
        {
            _VibrateSwitch = value;
            PlayerPrefs.SetInt("VibrateSwitch", value ? 1 : 0);
        }
    }

    // === ==== === //

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Instantiate runs Awake before returning, so settings are loaded by the time
                // Instance is handed out. The prefab must exist under Resources with this exact
                // name and carry a SoundManager component.
                _instance = Instantiate(Resources.Load<GameObject>("Sound Manager")).GetComponent<SoundManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void Load()
    {
        // Setting BGM does nothing if bgm already holds Main, since the setter only acts on a
        // change.
        BGM = BGM_ID.Main;
    }

    private void Awake()
    {
        // Writes the backing fields directly, so loading neither saves the values again nor
        // triggers the music setter's Play or Stop. A missing key defaults to on and full volume.
        _SoundSwitch = PlayerPrefs.GetInt("SoundSwitch", 1) == 1;
        _SoundVoice = PlayerPrefs.GetFloat("SoundVoice", 1);
        _MusicSwitch = PlayerPrefs.GetInt("MusicSwitch", 1) == 1;
        _MusicVoice = PlayerPrefs.GetFloat("MusicVoice", 1);
        _VibrateSwitch = PlayerPrefs.GetInt("VibrateSwitch", 1) == 1;
    }

    private void Start()
    {
        // Keeps the music source silent at startup when music is disabled, whatever state the
        // prefab left it in, and plays the track at the saved music volume.
        if (!MusicSwitch)
            musicSource.Stop();
        MusicVoice = _MusicVoice;
    }

    public void Play(AudioID id, float vol = -1)
    {
        if (!SoundSwitch) return;

        Audio item = Array.Find(soundtrack, (Audio target) => {
            return target.id == id;
        });
        if(item != null && item.clip != null)
            soundSource.PlayOneShot(item.clip, vol < 0 ? SoundVoice : vol);
    }

    public void Vibrate(long duration)
    {
        // Vibration is requested only while the saved switch is on; otherwise the call does
        // nothing.
        if (VibrateSwitch)
            RDG.Vibration.Vibrate(duration, -1, false);
    }

    // ======== ===== //

    [Serializable]
    public class BGMClip
    {
        public BGM_ID id;
        public float volume;
        public AudioClip clip;
    }

    [Serializable]
    public class Audio
    {
        public AudioID id;
        public float volume;
        public AudioClip clip;
    }
}
