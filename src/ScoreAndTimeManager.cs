/*
 * Runs the round timer and the score display. Update counts down from totalTime and, once time
 * runs out, loads the win or lose scene depending on whether the score reached targetScore. Score
 * arrives through INCREASE_SCORE messages, and Z toggles a hotkeys panel that pauses the game
 * while shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreAndTimeManager : MonoBehaviour
{
    [SerializeField] private int totalTime = 120;
    [SerializeField] private int targetScore = 30;

    private float timeLeft;
    private Text timeText;

    private int score = 0;
    private Text scoreText;

    private GameObject keysPanel;

    void Start()
    {
        timeLeft = totalTime;
        // Expects the children in a fixed order: 0 is the score text, 1 the time text and 3 the
        // hotkeys panel.
        scoreText = transform.GetChild(0).GetComponent<Text>();
        timeText = transform.GetChild(1).GetComponent<Text>();
        keysPanel = transform.GetChild(3).gameObject;
        keysPanel.SetActive(false);

        scoreText.text = "Score: " + score + "/" + targetScore;
    }

    private void OnEnable()
    {
        Messenger<int>.AddListener(Constants.MESSAGE_INCREASE_SCORE, IncreaseScore);
    }

    private void OnDisable()
    {
        Messenger<int>.RemoveListener(Constants.MESSAGE_INCREASE_SCORE, IncreaseScore);
    }

    void Update()
    {
        if(timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            // The cast truncates, so 0.9 seconds left shows as Time: 0.
            timeText.text = "Time: " + (int)timeLeft;
        }
        else
        {
            if(score < targetScore)
                SceneManager.LoadScene(Constants.SCENE_LOSE);
            else
                SceneManager.LoadScene(Constants.SCENE_WIN);
        }

        if(Input.GetKeyDown(KeyCode.Z))
        {
            EnableOrDisableHotkeyPanel();
        }
    }

    private void IncreaseScore(int amt)
    {
        score += amt;
        scoreText.text = "Score: " + score + "/" + targetScore;
    }

    private void EnableOrDisableHotkeyPanel()
    {
        if(keysPanel.activeSelf)
        {
            keysPanel.SetActive(false);
            Time.timeScale = 1f;
        }
        else
        {
            keysPanel.SetActive(true);
            // With timeScale at 0, Time.deltaTime is 0, which also stops the countdown while the
            // panel is open.
            Time.timeScale = 0f;
        }
            
    }    
}
