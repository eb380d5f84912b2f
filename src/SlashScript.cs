/*
 * Turns a mouse drag across this object's collider into a slash. Pressing on the collider records
 * the entry point, and leaving it with the button held records the exit point and spawns a slash
 * prefab between the two points. Update converts the mouse to world coordinates every frame so
 * these callbacks read a current position.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlashScript : MonoBehaviour
{
    [SerializeField] private GameObject slash;

    
    private bool mouseIn = false;
    private Vector2 mousePosition2D = new Vector2();
    private Vector2 mouseEnterPosition = new Vector2();
    private Vector2 mouseExitPosition = new Vector2();
    public int slashCounter = 0;

    public List<GameObject> ListOfSlashes = new List<GameObject>();

    private void OnMouseDown() 
    {
        mouseIn = true;
        mouseEnterPosition = mousePosition2D;
    }

    private void OnMouseOver() 
    {
        if(!Input.GetMouseButton(0))
        {
            mouseIn = false;
            mouseEnterPosition = new Vector2();
        }
    }

    private void OnMouseExit() 
    {
        // Leaving without the button held, or after a press that started elsewhere, discards the
        // entry point instead of making a slash.
        if(!Input.GetMouseButton(0) || !mouseIn)
        {
            mouseEnterPosition = new Vector2();
        }
        else
        {
            mouseExitPosition = mousePosition2D;
            CreateSlash();
        }

        mouseIn = false;
    }

    private void CreateSlash()
    {
        Messenger.Broadcast(Constants.MESSAGE_AUDIO_SCRATCH);

        Vector2 diff = mouseExitPosition - mouseEnterPosition;
        // The slash is placed at the midpoint and turned to the drag angle; for example, entering
        // at (0,0) and leaving at (2,2) gives position (1,1) and 45 degrees.
        Vector2 pos = new Vector2((mouseEnterPosition.x + mouseExitPosition.x)/2, (mouseEnterPosition.y + mouseExitPosition.y)/2);

        float rotZ = Mathf.Atan2(diff.y,diff.x) * Mathf.Rad2Deg;
        Quaternion rot = Quaternion.AngleAxis(rotZ, Vector3.forward);

        ListOfSlashes.Add(Instantiate (slash, pos, rot));

        slashCounter++;
        mouseEnterPosition = new Vector2();
        mouseExitPosition = new Vector2();
    }

    void Update()
    {
        Vector3 tmp = Input.mousePosition;
        // The depth of 10 sets the plane ScreenToWorldPoint projects onto, ten units in front of
        // the camera.
        tmp.z = 10.0f;
        tmp = Camera.main.ScreenToWorldPoint(tmp);
        mousePosition2D.x = tmp.x;
        mousePosition2D.y = tmp.y;
    }
}
