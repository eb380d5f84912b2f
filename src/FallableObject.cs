/*
 * Models an object that a dashing player knocks down and that breaks when it reaches the floor,
 * moving through SAFE, FALLING and BROKEN in that order. A player trigger contact while DashScript
 * reports a dash starts the fall. Update then moves the object down each frame until a floor
 * contact marks it broken, broadcasts the crash sound and adds 10 to the score. BROKEN is final,
 * because both trigger callbacks return at once in that state.
 */
using UnityEngine;

public class FallableObject : MonoBehaviour
{
    [SerializeField] private float fallSpeed = 0.1f;
    [SerializeField] private Sprite defaultSprite;
    [SerializeField] private Sprite fallingSprite;
    [SerializeField] private Sprite brokenSprite;

    private SpriteRenderer sr;

    private FallableObjectState state;
    private bool falling;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        state = FallableObjectState.SAFE;
        falling = false;
        sr.sprite = defaultSprite;
    }

    void Update()
    {
        if(falling)
        {
            // Example: with fallSpeed 0.1 the object drops about 0.98 units per second at any
            // frame rate, because the step is scaled by Time.deltaTime.
            transform.Translate(0, -9.81f * Time.deltaTime * fallSpeed, 0);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        if(state == FallableObjectState.BROKEN)
            return;
            
        // The Player object must carry a DashScript; without one GetComponent returns null and
        // this line throws.
        if(other.tag == "Player" && state == FallableObjectState.SAFE && other.GetComponent<DashScript>().isDashing)
        {
            Messenger.Broadcast(Constants.MESSAGE_AUDIO_CAUSE_FALL, MessengerMode.DONT_REQUIRE_LISTENER);
            sr.sprite = fallingSprite;
            falling = true;
            state = FallableObjectState.FALLING;
        }
        else if(other.tag == "Floor" && state == FallableObjectState.FALLING)
        {
            Messenger.Broadcast(Constants.MESSAGE_AUDIO_CRASH, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<int>.Broadcast(Constants.MESSAGE_INCREASE_SCORE, 10);
            sr.sprite = brokenSprite;
            falling = false;
            state = FallableObjectState.BROKEN;
        }
    }

    /// <summary>
    /// Repeats the knock-down check on every step of contact, so a player already touching the
    /// object can start a dash and still knock it down.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other) 
    {
        if(state == FallableObjectState.BROKEN)
            return;

        if(other.tag == "Player" && state == FallableObjectState.SAFE && other.GetComponent<DashScript>().isDashing)
        {
            Messenger.Broadcast(Constants.MESSAGE_AUDIO_CAUSE_FALL, MessengerMode.DONT_REQUIRE_LISTENER);
            sr.sprite = fallingSprite;
            falling = true;
            state = FallableObjectState.FALLING;
        }
    }
}
