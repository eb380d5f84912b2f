/*
 * Pressing S while above the last shelf touched turns that shelf's BoxCollider2D into a trigger,
 * so the character drops through it.
 */
using UnityEngine;

public class DownJumpScript : MonoBehaviour
{
    private GameObject currentShelf;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Shelf")
        {
            currentShelf = collision.gameObject;
        }
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.S) && currentShelf != null && currentShelf.transform.position.y < transform.position.y)
        {
            currentShelf.GetComponent<BoxCollider2D>().isTrigger = true;
        }
    }
}
