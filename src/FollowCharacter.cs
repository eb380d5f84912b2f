/*
 * Each frame, moves this object to the character's X and Y, clamped to fixed bounds set in Start,
 * while keeping its own Z.
 */
using UnityEngine;

public class FollowCharacter : MonoBehaviour
{
    [SerializeField] private Transform character;
    private float limitDown;
    private float limitUp;
    private float limitLeft;
    private float limitRight;

    void Start()
    {
        limitDown = 0.3f;
        limitUp = 12.9f;
        limitRight = 102.4f;
        limitLeft = -32.5f;
    }

    void Update()
    {
        float newX = character.position.x;
        float newY = character.position.y;
        float z = transform.position.z;

        // Example: a character at x 110 leaves this object at 102.4.
        newX = Mathf.Clamp(newX, limitLeft, limitRight);
        newY = Mathf.Clamp(newY, limitDown, limitUp);

        transform.position = new Vector3(newX , newY, z);
    }
}
