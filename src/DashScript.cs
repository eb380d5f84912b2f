using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DashScript : MonoBehaviour
{
    public bool isDashing { get; protected set; }

    /// <summary>
    /// Each press sets isDashing and schedules it to clear one second after the last press.
    /// FallableObject reads it to decide whether a touch knocks an object down.
    /// </summary>
    private void Dash()
    {
        isDashing = true;
        Messenger.Broadcast(Constants.MESSAGE_START_DASHING);
        // The audio cue is sent even when no listener is registered.
        Messenger.Broadcast(Constants.MESSAGE_AUDIO_DASH, MessengerMode.DONT_REQUIRE_LISTENER);

        StopAllCoroutines();
        StartCoroutine(EndDash());
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.LeftShift))
        {
            Dash();
        }
    }

    private IEnumerator EndDash()
    {
        yield return new WaitForSeconds(1f);
        isDashing = false;
    }    
}
