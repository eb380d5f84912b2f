/*
 * Plays sound effects and background music in response to named messages, using one component that
 * persists across scene loads. Awake takes the first two AudioSource components on the object. It
 * uses the first for one-shot effects and the second for looping music, and sets both volumes from
 * PlayerPrefs. OnEnable and OnDisable subscribe and unsubscribe the same handlers in matching
 * pairs, so broadcasts of these message names reach this instance only while it is enabled. Volume
 * changes arrive as float messages and are saved to PlayerPrefs under the names they were sent
 * with.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private AudioSource fxAudioSource;
    private AudioSource bgmAudioSource;

    [SerializeField] private AudioClip scratchSound;
    [SerializeField] private AudioClip dashSound;
    [SerializeField] private AudioClip crashSound;
    [SerializeField] private AudioClip causeFallSound;
    [SerializeField] private AudioClip menuMusic;
    [SerializeField] private AudioClip gameplayMusic;

    void Awake()
    {
        // Keeping this object across scene loads lets the current music keep playing when another
        // scene is loaded.
        DontDestroyOnLoad(gameObject);

        // The object must carry at least two AudioSource components, or indexing throws here;
        // index 0 becomes the effects source and index 1 the music source, in the order
        // GetComponents returns them.
        AudioSource[] sources = GetComponents<AudioSource>();
        fxAudioSource = sources[0];
        bgmAudioSource = sources[1];

        // Effects are played with PlayOneShot, while music has to loop until a different track is
        // set.
        fxAudioSource.loop = false;
        bgmAudioSource.loop = true;

        // The volume message names double as PlayerPrefs keys. On first run the inspector volumes
        // are stored as the saved values; the saved values then set the sources' volumes.
        if(!PlayerPrefs.HasKey(Constants.MESSAGE_CHANGE_FX_VOLUME))
        {
            PlayerPrefs.SetFloat(Constants.MESSAGE_CHANGE_FX_VOLUME, fxAudioSource.volume);
        }

        if(!PlayerPrefs.HasKey(Constants.MESSAGE_CHANGE_BGM_VOLUME))
        {
            PlayerPrefs.SetFloat(Constants.MESSAGE_CHANGE_BGM_VOLUME, bgmAudioSource.volume);
        }

        fxAudioSource.volume = PlayerPrefs.GetFloat(Constants.MESSAGE_CHANGE_FX_VOLUME);
        bgmAudioSource.volume = PlayerPrefs.GetFloat(Constants.MESSAGE_CHANGE_BGM_VOLUME);
    }
    
    private void OnEnable()
    {
        Messenger.AddListener(Constants.MESSAGE_AUDIO_CRASH, PlayCrashSound);
        Messenger.AddListener(Constants.MESSAGE_AUDIO_DASH, PlayDashSound);
        Messenger.AddListener(Constants.MESSAGE_AUDIO_SCRATCH, PlayScratchSound);
        Messenger.AddListener(Constants.MESSAGE_AUDIO_CAUSE_FALL, PlayCauseFallSound);
        Messenger.AddListener(Constants.MESSAGE_AUDIO_MUSIC_SET_MENU, SetMenuMusic);
        Messenger.AddListener(Constants.MESSAGE_AUDIO_MUSIC_SET_GAMEPLAY, SetGameplayMusic);
        Messenger<float>.AddListener(Constants.MESSAGE_CHANGE_FX_VOLUME, changeFxVolume);
        Messenger<float>.AddListener(Constants.MESSAGE_CHANGE_BGM_VOLUME, changeBgmVolume);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener(Constants.MESSAGE_AUDIO_CRASH, PlayCrashSound);
        Messenger.RemoveListener(Constants.MESSAGE_AUDIO_DASH, PlayDashSound);
        Messenger.RemoveListener(Constants.MESSAGE_AUDIO_SCRATCH, PlayScratchSound);
        Messenger.RemoveListener(Constants.MESSAGE_AUDIO_CAUSE_FALL, PlayCauseFallSound);
        Messenger.RemoveListener(Constants.MESSAGE_AUDIO_MUSIC_SET_MENU, SetMenuMusic);
        Messenger.RemoveListener(Constants.MESSAGE_AUDIO_MUSIC_SET_GAMEPLAY, SetGameplayMusic);
        Messenger<float>.RemoveListener(Constants.MESSAGE_CHANGE_FX_VOLUME, changeFxVolume);
        Messenger<float>.RemoveListener(Constants.MESSAGE_CHANGE_BGM_VOLUME, changeBgmVolume);
    }

    /// <summary>
    /// Each effect handler does nothing when its clip is unassigned in the inspector, and
    /// PlayOneShot lets several effects overlap on the one effects source.
    /// </summary>
    private void PlayScratchSound()
    {
        if(scratchSound)
        {
            fxAudioSource.PlayOneShot(scratchSound);
        }
    }

    private void PlayDashSound()
    {
        if(dashSound)
        {
            fxAudioSource.PlayOneShot(dashSound);
        }
    }

    private void PlayCrashSound()
    {
        if(crashSound)
        {
            fxAudioSource.PlayOneShot(crashSound);
        }
    }

    private void PlayCauseFallSound()
    {
        if(causeFallSound)
        {
            fxAudioSource.PlayOneShot(causeFallSound);
        }
    }

    /// <summary>
    /// The clip is swapped and played only when a menu clip is assigned; without one, whatever
    /// track is playing continues.
    /// </summary>
    private void SetMenuMusic()
    {
        if(menuMusic)
        {
            bgmAudioSource.Stop();
            bgmAudioSource.clip = menuMusic;
            bgmAudioSource.Play();
        }
    }

    /// <summary>
    /// Works like SetMenuMusic for the gameplay track, so receiving it while that track already
    /// plays starts it again from the beginning.
    /// </summary>
    private void SetGameplayMusic()
    {
        if(gameplayMusic)
        {
            bgmAudioSource.Stop();
            bgmAudioSource.clip = gameplayMusic;
            bgmAudioSource.Play();
        }
    }

    private void changeFxVolume(float v)
    {
        Debug.Log("123");
        // The new volume applies at once and is saved under the message name, so Awake restores it
        // on the next run.
        fxAudioSource.volume = v;
        PlayerPrefs.SetFloat(Constants.MESSAGE_CHANGE_FX_VOLUME, v);
    }

    private void changeBgmVolume(float v)
    {
        // Mirrors changeFxVolume for the music source.
        bgmAudioSource.volume = v;
        PlayerPrefs.SetFloat(Constants.MESSAGE_CHANGE_BGM_VOLUME, v);
    }
}
