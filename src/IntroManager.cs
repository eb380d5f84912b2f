/*
 * Decides at scene start whether to show the intro, after switching to menu music. On the first
 * run it sets the played flag and shows the intro, and a replay request clears its own flag and
 * shows it. Otherwise the menu loads at once. Showing the intro means waiting 1.5 seconds before
 * loading the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroManager : MonoBehaviour
{
    [SerializeField] private GameObject localAudioManager;

    void Start()
    {
        Messenger.Broadcast(Constants.MESSAGE_AUDIO_MUSIC_SET_MENU);

        if(PlayerPrefs.GetInt(Constants.KEY_DID_PLAY_INTRO, 0) == 1)
        {
            if(PlayerPrefs.GetInt(Constants.KEY_IS_REPLAYING_INTRO, 0) == 0)
                SceneManager.LoadScene(Constants.SCENE_MENU);
            else
            {
                Destroy(localAudioManager);
                PlayerPrefs.SetInt(Constants.KEY_IS_REPLAYING_INTRO, 0);
                StartCoroutine(PlayIntro());
            }
        }
        else
        {
            PlayerPrefs.SetInt(Constants.KEY_DID_PLAY_INTRO, 1);
            StartCoroutine(PlayIntro());
        }
    }

    private IEnumerator PlayIntro()
    {
        yield return new WaitForSeconds(1.5f);

        SceneManager.LoadScene(Constants.SCENE_MENU);
    }
}
