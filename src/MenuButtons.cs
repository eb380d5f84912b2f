/*
 * Public handlers for the menu buttons, each loading one scene. Start switches the music before
 * loading, and Replay Intro sets the flag IntroManager reads, so the intro plays again instead of
 * going straight to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtons : MonoBehaviour
{
    public void OnStartPressed()
    {
        Messenger.Broadcast(Constants.MESSAGE_AUDIO_MUSIC_SET_GAMEPLAY);
        SceneManager.LoadScene(Constants.SCENE_GAMEPLAY);
    }

    public void OnSettingsPressed()
    {
        SceneManager.LoadScene(Constants.SCENE_SETTINGS);
    }

    public void OnCreditsPressed()
    {
        SceneManager.LoadScene(Constants.SCENE_CREDITS);
    }

    public void OnReplayIntroPressed()
    {
        PlayerPrefs.SetInt(Constants.KEY_IS_REPLAYING_INTRO, 1);
        SceneManager.LoadScene(Constants.SCENE_INTRO);
    }
}
