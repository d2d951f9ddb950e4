// Stand-in for the Unity engine: events, the UI components and pointer triggers.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A list of listeners called in order by Invoke.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    /// <summary>
    /// A list of listeners that take one argument.
    /// </summary>
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A text label.
    /// </summary>
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// A sprite with a tint; fillAmount is the filled share of a gauge.
    /// </summary>
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    /// <summary>
    /// A clickable button. A clone starts with no listeners of its own.
    /// </summary>
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        internal override Component Clone()
        {
            var copy = (Button)base.Clone();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    /// <summary>
    /// A text field the user types into.
    /// </summary>
    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// A scrolling view.
    /// </summary>
    public class ScrollRect : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Pointer events that an EventTrigger answers.
    /// </summary>
    public enum EventTriggerType
    {
        PointerDown,
        PointerUp
    }

    /// <summary>
    /// What an event hands its listeners.
    /// </summary>
    public class BaseEventData
    {
    }

    /// <summary>
    /// Calls the entries registered for a pointer event on its object.
    /// </summary>
    public class EventTrigger : Behaviour
    {
        /// <summary>
        /// The listeners of one entry.
        /// </summary>
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        /// <summary>
        /// One event type and its listeners.
        /// </summary>
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerDown(BaseEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        public void OnPointerUp(BaseEventData eventData)
        {
            Execute(EventTriggerType.PointerUp, eventData);
        }

        private void Execute(EventTriggerType type, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == type)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
