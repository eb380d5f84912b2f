/*
 * Moves a 2D character from keyboard input. FixedUpdate applies horizontal impulses and forces,
 * Update handles jumps and sprite resets, and the collision callbacks track whether the character
 * stands on a floor or shelf. Shelves act as one-way platforms because their colliders switch
 * between trigger and solid as the character leaves them or lands on them from above. Sprite
 * changes run in coroutines, and each new one first stops all running ones, so only one walk cycle
 * or reset timer is active at a time. A START_DASHING message pushes the character in its last
 * direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Controller2D : MonoBehaviour
{
    [SerializeField] public float speed = 3f;
    [SerializeField] public float maxSpeed = 10f;
    [SerializeField] private float jumpHeight = 20f;
    [SerializeField] private int maxJumps = 1;

    [SerializeField] private Sprite standSprite;
    [SerializeField] private Sprite sitSprite;
    [SerializeField] private Sprite walk1Sprite;
    [SerializeField] private Sprite walk2Sprite;
    [SerializeField] private Sprite dashSprite;
    [SerializeField] private Sprite jumpSprite;
    [SerializeField] private Sprite lateralJumpSprite;

    private SpriteRenderer sr;
    private Rigidbody2D rb;

    /// <summary>
    /// Reset to zero on landing and increased on leaving a floor or shelf; a jump is allowed only
    /// while it is below maxJumps.
    /// </summary>
    private int jumpCount = 0;
    /// <summary>
    /// Either -1 or 1; it starts at 1, so a dash before any movement goes right.
    /// </summary>
    private int lastDirection = 1;
    private bool grounded = false;
    private bool isWalking = false;

    void Start()
    {
        sr = transform.GetComponentInChildren<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        Messenger.AddListener(Constants.MESSAGE_START_DASHING, StartDashing);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener(Constants.MESSAGE_START_DASHING, StartDashing);
    }

    void Update()
    {
        // Only the vertical velocity is replaced, so horizontal momentum carries through the jump.
        if(Input.GetButtonDown("Jump") && jumpCount < maxJumps)
        {
            Vector2 temp = rb.velocity;
            temp.y = jumpHeight;
            rb.velocity = temp;

            if(jumpCount > 0)
                jumpCount++;

            if(Mathf.Abs(rb.velocity.x) > 0.01f)
                sr.sprite = lateralJumpSprite;
            else
                sr.sprite = jumpSprite;

            // Stops the walk cycle so the jump sprite is not overwritten, then shows the standing
            // sprite two seconds later.
            StopAllCoroutines();
            StartCoroutine(GoBackToNormalSpriteAfter(2f));
        }
        
        // Releasing a horizontal key while grounded stops the walk cycle at once, so the current
        // walk frame stays on screen for one second before the standing sprite returns.
        if(Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            if(grounded)
            {
                StopAllCoroutines();
                StartCoroutine(GoBackToNormalSpriteAfter(1f));
            }
        }
    }

    void FixedUpdate()
    {
        // Input.GetAxis is smoothed, so the axis keeps a small nonzero value for a few steps after
        // release and movement continues briefly.
        if(Input.GetAxis("Horizontal") < 0)
            CharMovement(-1);

        if(Input.GetAxis("Horizontal") > 0)
            CharMovement(1);
    }

    private void CharMovement(int dir, bool dashing = false)
    {
        // Turns the first child around the Y axis to face the movement direction: 180 degrees for
        // right and 0 for left.
        transform.GetChild(0).localEulerAngles = new Vector3(0, dir > 0 ? 180 : 0, 0);
        lastDirection = dir;

        // Each physics step adds an impulse of 1.25 on the ground or 0.75 in the air, which gives
        // weaker control while airborne.
        if(grounded)
            rb.AddForce(new Vector2(dir, 0) * 1.25f, ForceMode2D.Impulse);
        else
            rb.AddForce(new Vector2(dir, 0) * 0.75f, ForceMode2D.Impulse);

        // Example: speed 3 with a 0.02 fixed step gives a force of only 0.06, and a dash
        // multiplies that by 20000 to 1200 for a single step.
        rb.AddForce(new Vector2(dir, 0) * speed * Time.fixedDeltaTime * (dashing ? 20000 : 1));

        // Dashes return before the speed cap, so the dash burst can exceed maxSpeed, and they also
        // do not start the walk cycle.
        if(dashing) return;

        if(grounded && !isWalking)
        {
            isWalking = true;
            StopAllCoroutines();
            StartCoroutine(AlternateWalkSprites());
        }

        Vector2 horizontalVelocity = new Vector2(rb.velocity.x, 0);

        // Caps horizontal speed by setting it to maxSpeed in the current direction, while the
        // vertical velocity stays as it is.
        if(horizontalVelocity.magnitude > maxSpeed)
        {
            rb.velocity = new Vector2(dir * maxSpeed, rb.velocity.y);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Floor" || collision.gameObject.tag == "Shelf")
        {
            grounded = true;
            jumpCount = 0;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Floor" || collision.gameObject.tag == "Shelf")
        {
            grounded = false;
            jumpCount++;

            // Leaving a shelf turns its collider into a trigger so the character can jump up
            // through it; OnTriggerEnter2D makes it solid again once the character is above it.
            if(collision.gameObject.tag == "Shelf")
                collision.collider.isTrigger = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Shelf")
        {
            // Compares pivot positions, so the shelf becomes solid only when its position is below
            // the character's, as when landing from above.
            if(collision.gameObject.transform.position.y < transform.position.y)
            {
                StopAllCoroutines();
                // A zero delay shows the standing sprite on the next frame, which ends a jump
                // sprite on landing.
                StartCoroutine(GoBackToNormalSpriteAfter(0));
                collision.isTrigger = false;
                jumpCount = 0;
                grounded = true;
            }
        }
    }

    private void StartDashing()
    {
        sr.sprite = dashSprite;
        CharMovement(lastDirection, true);
        StopAllCoroutines();
        StartCoroutine(GoBackToNormalSpriteAfter(2f));
    }

    IEnumerator AlternateWalkSprites()
    {
        while(true)
        {
            sr.sprite = walk1Sprite;
            yield return new WaitForSeconds(0.5f);

            sr.sprite = walk2Sprite;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Also clears isWalking, so the next grounded movement starts the walk cycle again.
    /// </summary>
    IEnumerator GoBackToNormalSpriteAfter(float t)
    {
        yield return new WaitForSeconds(t);
        sr.sprite = standSprite;
        isWalking = false;
    }
}
