// A plain stand-in for the Unity engine, not Unity itself: objects, components and scripts, with
// only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A null or destroyed object tests false.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.localEulerAngles = rotation.eulerAngles;
            // Only the components are copied, shallowly. Children are not, unlike Unity, which
            // copies the whole hierarchy.
            foreach(Component c in original.components.Skip(1))
                copy.Add((Component)c.MemberwiseClone());
            return copy;
        }

        /// <summary>
        /// Disables the object's scripts, then removes it and its children from the scene.
        /// </summary>
        public static void Destroy(Object o)
        {
            // Destruction is immediate and needs a GameObject. Unity defers it to the end of the
            // frame and can also destroy a single component.
            GameObject g = (GameObject)o;
            if(!g)
                return;
            foreach(Transform child in g.transform.children)
                Destroy(child.gameObject);
            foreach(Component c in g.components)
            {
                if(c is Behaviour b)
                    b.enabled = false;
                c.destroyed = true;
            }
            g.destroyed = true;
            Engine.objects.Remove(g);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            ((GameObject)o).kept = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            // Inactive children are searched too, unlike Unity, which skips inactive objects by
            // default.
            foreach(Transform child in transform.children)
                found ??= child.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>
        /// Calls the script's method of that name, if it has one and its object is active. An
        /// error in it is logged and play goes on, as in Unity.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(method == null || !gameObject.activeInHierarchy)
                return;
            try
            {
                method.Invoke(this, args);
            }
            catch(TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if(value == isEnabled)
                    return;
                isEnabled = value;
                Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        private readonly List<Routine> routines = new List<Routine>();

        /// <summary>
        /// Runs the routine to its first yield now; the rest runs after Update, in scaled time.
        /// </summary>
        public void StartCoroutine(IEnumerator steps)
        {
            Routine routine = new Routine { steps = steps };
            routines.Add(routine);
            Advance(routine);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        internal void RunCoroutines(float deltaTime)
        {
            foreach(Routine routine in routines.ToArray())
            {
                if(routines.Contains(routine) && (routine.wait -= deltaTime) < 0.0001f)
                    Advance(routine);
            }
        }

        private void Advance(Routine routine)
        {
            if(routine.steps.MoveNext())
                routine.wait = (routine.steps.Current as WaitForSeconds)?.seconds ?? 0;
            else
                routines.Remove(routine);
        }

        private class Routine
        {
            public IEnumerator steps;
            public float wait;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes. No OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => Add(new T());

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            component.Send("Awake");
            if(component is Behaviour b && b.enabled)
                component.Send("OnEnable");
            return component;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// This is a plain world position, so moving a parent does not move its children, unlike
        /// Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localEulerAngles;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            // A null parent throws, and the old parent keeps the child in its list. Unity detaches
            // on null and moves the child.
            parent = newParent;
            newParent.children.Add(this);
        }

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }
}
