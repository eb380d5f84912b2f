/*
 * Holds the string names shared by message broadcasters and listeners, the scene names passed to
 * SceneManager.LoadScene, and PlayerPrefs keys, so both sides of each link use the same text.
 */
using UnityEngine;

public class Constants
{
    public static readonly string MESSAGE_START_DASHING = "startDashing";
    public static readonly string MESSAGE_INCREASE_SCORE = "increaseScore";
    /// <summary>
    /// These two names also serve as the PlayerPrefs keys for the saved volumes, so renaming them
    /// loses the stored settings.
    /// </summary>
    public static readonly string MESSAGE_CHANGE_FX_VOLUME = "changeFxVolume";
    public static readonly string MESSAGE_CHANGE_BGM_VOLUME = "changeBgmVolume";

    public static readonly string MESSAGE_AUDIO_SCRATCH = "audioScratch";
    public static readonly string MESSAGE_AUDIO_DASH = "audioDash";    
    public static readonly string MESSAGE_AUDIO_CRASH = "audioCrash";
    public static readonly string MESSAGE_AUDIO_CAUSE_FALL = "audioCauseFall";
    public static readonly string MESSAGE_AUDIO_MUSIC_SET_MENU = "audioMusicSetMenu";
    public static readonly string MESSAGE_AUDIO_MUSIC_SET_GAMEPLAY = "audioMusicSetGameplay";
    
    /// <summary>
    /// Each scene name must match a scene in the build for LoadScene to find it.
    /// </summary>
    public static readonly string SCENE_MENU = "MenuScene";
    public static readonly string SCENE_CREDITS = "CreditsScene";
    public static readonly string SCENE_SETTINGS = "SettingsScene";
    public static readonly string SCENE_GAMEPLAY = "GameplayScene";
    public static readonly string SCENE_INTRO = "IntroScene";
    public static readonly string SCENE_LOSE = "LoseScene";
    public static readonly string SCENE_WIN = "WinScene";

    /// <summary>
    /// Int flags: IntroManager reads both with a default of 0, and MenuButtons sets the replay flag
    /// to 1.
    /// </summary>
    public static readonly string KEY_DID_PLAY_INTRO = "didPlayIntro";
    public static readonly string KEY_IS_REPLAYING_INTRO = "isReplayingIntro";

    public static readonly string MESSAGE_STOP_SLASH_GAME = "stopSlashingGame";
}
