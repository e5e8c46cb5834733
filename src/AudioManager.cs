/*
 * Keeps a sound on/off flag and a music on/off flag in PlayerPrefs and applies them to two
 * AudioSources and to paired on/off button sets. Awake registers the shared instance, then loads
 * or seeds both flags, mutes or unmutes the sources and shows the matching buttons. The Save
 * methods later change a flag, store it and reapply it to the sources.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    // Start is called before the first frame update
    public static AudioManager instance;
    public AudioSource soundSource;
    public AudioSource musicSource;
    public GameObject[] btnsSound;
    public GameObject[] btnsSoundOff;
    public GameObject[] btnsMusic;
    public GameObject[] btnsMusicOff;
    /// <summary>
    /// Flags use 1 for on; the checks below treat any other stored value as off.
    /// </summary>
    private int isSound = 1;
    private int isMusic = 1;
    void Awake()
    {
        //Nếu chưa có thì gán nó vào
        if (instance == null) instance = this;
        //Nếu có rồi thì huỷ
        else if (instance != this)
        {
            // Destroy takes effect at the end of the frame, so a duplicate still runs the
            // initialization below.
            Destroy(gameObject);
        }

        InitializeAudioState();
    }

    private void InitializeAudioState()
    {
        // A missing key means the first launch, so the default of 1 is written and later reads
        // find it.
        if (!PlayerPrefs.HasKey(GlobalVarDefine.IS_SOUND_KEY))
        {
            isSound = 1;
            PlayerPrefs.SetInt(GlobalVarDefine.IS_SOUND_KEY, isSound);
        }
        else
        {
            isSound = PlayerPrefs.GetInt(GlobalVarDefine.IS_SOUND_KEY);
        }
        if (!PlayerPrefs.HasKey(GlobalVarDefine.IS_MUSIC_KEY))
        {
            isMusic = 1;
            PlayerPrefs.SetInt(GlobalVarDefine.IS_MUSIC_KEY, isMusic);
        }
        else
        {
            isMusic = PlayerPrefs.GetInt(GlobalVarDefine.IS_MUSIC_KEY);
        }
        UpdateStateAudio();
        InitializeButtonState();
    }

    /// <summary>
    /// Only the sources are refreshed here; the button arrays change only when
    /// InitializeButtonState is called again.
    /// </summary>
    public void SaveSoundState(int state)
    {
        PlayerPrefs.SetInt(GlobalVarDefine.IS_SOUND_KEY, state);
        isSound = state;
        UpdateStateAudio();
    }
    public void SaveMusicState(int state)
    {
        PlayerPrefs.SetInt(GlobalVarDefine.IS_MUSIC_KEY, state);
        isMusic = state;
        UpdateStateAudio();
    }
    public void UpdateStateAudio()
    {
        if (isSound == 1)
        {
            soundSource.mute=false;
           
        }
        else
        {
            soundSource.mute = true;
        }

        if (isMusic == 1)
        {
            musicSource.mute = false;
            // Muting does not stop playback, so the track is started only when it is not already
            // playing, which avoids restarting it each time music is turned back on.
            if (!musicSource.isPlaying)
            {
                musicSource.Play();
            }
        }
        else
        {
            musicSource.mute = true;
        
        }
    }
    /// <summary>
    /// When a flag is 1, the on buttons are shown and the off buttons hidden, and the reverse
    /// otherwise; for example, isSound 0 hides every btnsSound entry and shows every btnsSoundOff
    /// entry.
    /// </summary>
    public void InitializeButtonState()
    {
        if (isSound == 1)
        {
            foreach (GameObject item in btnsSound)
            {
                item.SetActive(true);
            }
            foreach (GameObject item in btnsSoundOff)
            {
                item.SetActive(false);
            }


        }
        else
        {
            foreach (GameObject item in btnsSound)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in btnsSoundOff)
            {
                item.SetActive(true);
            }
        }

        if (isMusic == 1)
        {
            foreach (GameObject item in btnsMusic)
            {
                item.SetActive(true);
            }
            foreach (GameObject item in btnsMusicOff)
            {
                item.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject item in btnsMusic)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in btnsMusicOff)
            {
                item.SetActive(true);
            }
        }
    }
    void Start()
    {

    }
    void Update()
    {
        
    }
}
