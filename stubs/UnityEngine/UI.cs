// Stand-in for Unity (UnityEngine.UI and UnityEngine.Events): the UI parts the scripts touch, without drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        /// <summary>
        /// A copy whose listeners on copied objects call the copies.
        /// </summary>
        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Select(listener => listener.Target != null && map.TryGetValue(listener.Target, out object target)
                ? Delegate.CreateDelegate(listener.GetType(), target, listener.Method)
                : listener).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        private float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// Kept between 0 and 1, the default range; a change is sent to onValueChanged.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                // In this stub the value is always clamped to 0..1, as the slider has no minValue
                // or maxValue, while Unity's Slider clamps to those properties, which start at 0
                // and 1.
                value = Math.Clamp(value, 0f, 1f);
                if (value != current)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}
