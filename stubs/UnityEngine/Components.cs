// A plain stand-in for the Unity engine, not Unity itself: bodies and colliders with no physics
// simulation, sprites and sounds that draw and play nothing, and the camera's screen mapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    /// <summary>
    /// What one side of a collision is told: the other side.
    /// </summary>
    public class Collision2D
    {
        public readonly Collider2D collider;

        public Collision2D(Collider2D other)
        {
            collider = other;
        }

        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>
    /// Keeps a velocity that forces change; nothing moves it by itself.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Engine.step);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Sounds nothing: it keeps what it was told to play, for the start to print and tests to read.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool loop;
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = clip;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            played.Add(oneShot);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Find(g => g.tag == "MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// An orthographic view of an 800 by 600 screen, 100 pixels a unit, centred on the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (point.x - 400f) / 100f, centre.y + (point.y - 300f) / 100f, centre.z + point.z);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
