/*
 * Counts mouse clicks on the object's collider. After 15 clicks it disables that BoxCollider2D and
 * shows the first child, which Start hides until then.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    private int clicksToOpen = 15;
    private int clicks = 0;
    private bool open = false;
    private bool clicked;

    private GameObject content;

    void Start()
    {
        content = transform.GetChild(0).gameObject;
        content.SetActive(false);
    }

    private void OnMouseDown() 
    {
        if(!open) 
            clicks++;        
    }

    void Update()
    {
        if(!open && clicks >= clicksToOpen)
        {
            open = true;
            GetComponent<BoxCollider2D>().enabled = false;
            content.SetActive(true);
        }
    }
}
