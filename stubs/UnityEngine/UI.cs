// A plain stand-in for the Unity engine, not Unity itself: buttons, texts and sliders that draw
// nothing; the host clicks a button and drags a slider.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action listener)
        {
            listeners += listener;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        private Action<T0> listeners;

        public void AddListener(Action<T0> listener)
        {
            listeners += listener;
        }

        public void Invoke(T0 value)
        {
            listeners?.Invoke(value);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        private float current;
        public readonly Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        /// <summary>
        /// A new value, set by a script or dragged by the host, is sent to the listeners.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                if(value == current)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
