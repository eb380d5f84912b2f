/*
 * Enables the child circle collider on start. Once the child SlashScript counts 10 slashes, it
 * shows the slashed sprite, disables that collider, destroys the slash objects and broadcasts
 * STOP_SLASH_GAME.
 */
using UnityEngine;

public class SlashGameCurtains : MonoBehaviour
{
    [SerializeField] private Sprite slashedSprite;

    private void Start() 
    {
        GetComponentInChildren<CircleCollider2D>().enabled = true;
    }

    void Update()
    {
        if(GetComponentInChildren<SlashScript>().slashCounter >= 10)
        {
            GetComponent<SpriteRenderer>().sprite = slashedSprite;
            GetComponentInChildren<CircleCollider2D>().enabled = false;

            foreach(GameObject g in GetComponentInChildren<SlashScript>().ListOfSlashes)
            {
                Destroy(g);
            }

            Messenger.Broadcast(Constants.MESSAGE_STOP_SLASH_GAME);
        }
    }
}
