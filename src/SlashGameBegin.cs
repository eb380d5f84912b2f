/*
 * Starts and ends a slashing minigame for the character. Touching a SlashTarget saves the
 * character's position, disables its movement and dash scripts and shows a hanging sprite. It also
 * enables the target's SlashGameCurtains and its first child's sprite, and Update then keeps the
 * character pinned to the target. A STOP_SLASH_GAME message undoes each of these steps and returns
 * the character to the saved position.
 */
using UnityEngine;

public class SlashGameBegin : MonoBehaviour
{
    private Vector3 originalPosition;
    private GameObject gameToStop;
    [SerializeField] private Sprite hangingSprite;
    private Sprite originalSprite;
    private bool gameOn = false;
    
    private void Start() 
    {
        originalSprite = GetComponentInChildren<SpriteRenderer>().sprite;
    }

    private void OnEnable()
    {
        Messenger.AddListener(Constants.MESSAGE_STOP_SLASH_GAME, StopGame);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener(Constants.MESSAGE_STOP_SLASH_GAME, StopGame);
    }

    private void OnCollisionEnter2D(Collision2D collision) 
    {
        if(collision.gameObject.tag == "SlashTarget")
        {
            originalPosition = transform.position;
            // Coroutines are stopped separately because disabling Controller2D does not stop the
            // coroutines it started, and a pending sprite reset would replace the hanging sprite.
            GetComponent<Controller2D>().StopAllCoroutines();
            GetComponent<Controller2D>().enabled = false;
            GetComponent<DashScript>().enabled = false;
            GetComponentInChildren<SpriteRenderer>().sprite = hangingSprite;
            // Disabling the target's collider keeps a second contact from restarting the game
            // while it runs.
            collision.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            transform.position = collision.transform.position;
            collision.gameObject.GetComponent<SlashGameCurtains>().enabled = true;
            collision.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            gameToStop = collision.gameObject;
            gameOn = true;
        }
    }

    private void StopGame()
    {
        // Relies on OnCollisionEnter2D having run first, since gameToStop and originalPosition are
        // set only there.
        transform.position = originalPosition;
        GetComponent<Controller2D>().enabled = true;
        GetComponent<DashScript>().enabled = true;
        gameOn = false;
        GetComponentInChildren<SpriteRenderer>().sprite = originalSprite;
        gameToStop.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        gameToStop.GetComponent<SlashGameCurtains>().enabled = false;
    }

    void Update()
    {
        if(gameOn)
        {
            transform.position = gameToStop.transform.position;
        }
    }
}
