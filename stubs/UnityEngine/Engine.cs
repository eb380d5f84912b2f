// A plain stand-in for the Unity engine, not Unity itself: the host's side, which runs frames and
// says when objects touch or get a mouse message. Nothing moves, falls or collides by itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        // A frame's length; physics keeps the fixed step however fast the machine draws frames.
        public static float frame = step;
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();

        public static GameObject Find(string name) => objects.Find(g => g.name == name);

        /// <summary>
        /// One frame: Start where due, a physics step unless time is stopped, Update, then
        /// coroutines.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> scripts = objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            bool Live(MonoBehaviour s) => !s.destroyed && s.enabled && s.gameObject.activeInHierarchy;
            foreach(MonoBehaviour s in scripts.Where(s => Live(s) && !s.started))
            {
                s.started = true;
                s.Send("Start");
            }
            if(Time.timeScale > 0)
            {
                Time.deltaTime = step;
                foreach(MonoBehaviour s in scripts.Where(Live))
                    s.Send("FixedUpdate");
                foreach((Collider2D a, Collider2D b) in contacts.ToArray())
                    Contact(a, b, "Stay");
            }
            Time.deltaTime = frame * Time.timeScale;
            foreach(MonoBehaviour s in scripts.Where(Live))
                s.Send("Update");
            foreach(MonoBehaviour s in scripts.Where(s => !s.destroyed))
                s.RunCoroutines(Time.deltaTime);
            Input.before.Clear();
            Input.before.UnionWith(Input.held);
        }

        public static void Run(float seconds)
        {
            for(int i = 0; i < Math.Round(seconds / frame); i++)
                Frame();
        }

        public static void Touch(GameObject a, GameObject b)
        {
            (Collider2D, Collider2D) pair = (a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>());
            contacts.Add(pair);
            Contact(pair.Item1, pair.Item2, "Enter");
        }

        public static void Part(GameObject a, GameObject b)
        {
            (Collider2D, Collider2D) pair = (a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>());
            contacts.Remove(pair);
            Contact(pair.Item1, pair.Item2, "Exit");
        }

        /// <summary>
        /// Sends a contact message to the scripts on both sides, enabled or not: trigger messages
        /// where either collider is a trigger, else collision messages. A disabled collider gets
        /// none.
        /// </summary>
        private static void Contact(Collider2D a, Collider2D b, string phase)
        {
            if(!a || !b || !a.enabled || !b.enabled)
                return;
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            foreach(MonoBehaviour s in a.GetComponents<MonoBehaviour>())
                s.Send(message, trigger ? b : (object)new Collision2D(b));
            foreach(MonoBehaviour s in b.GetComponents<MonoBehaviour>())
                s.Send(message, trigger ? a : (object)new Collision2D(a));
        }

        /// <summary>
        /// A mouse message reaches an object only while its collider is enabled.
        /// </summary>
        public static void Mouse(GameObject g, string message)
        {
            Collider2D collider = g.GetComponent<Collider2D>();
            if(collider && collider.enabled)
            {
                foreach(MonoBehaviour s in g.GetComponents<MonoBehaviour>())
                    s.Send(message);
            }
        }

        /// <summary>
        /// Quits the game: every object goes, kept ones too, and time and input start again.
        /// PlayerPrefs stay.
        /// </summary>
        public static void Reset()
        {
            foreach(GameObject g in objects.ToArray())
                Object.Destroy(g);
            contacts.Clear();
            Input.held.Clear();
            Input.before.Clear();
            Input.mouseHeld = false;
            Time.timeScale = 1;
            frame = step;
        }
    }
}
