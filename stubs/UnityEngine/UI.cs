// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): events, images, texts, buttons, input fields, scroll views and pointer
// triggers. Written from the game's calls; not the engine's code.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners as delegates. A listener whose target is an engine object (what the editor's
    /// persistent listeners are) follows Instantiate to the copy.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        /// <summary>Stand-in only: what the editor wires in a scene, a method with no argument.</summary>
        public void AddPersistentListener(UnityAction call) { calls.Add(call); }

        public void RemoveAllListeners() { calls.Clear(); }

        protected void InvokeAll(object[] args)
        {
            foreach (Delegate d in calls.ToArray())
            {
                try
                {
                    d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? new object[0] : args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>();
            foreach (Delegate d in calls)
            {
                copy.calls.Add(d.Target is Object && map.TryGetValue(d.Target, out object target)
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public void Select() { if (EventSystem.current) EventSystem.current.currentSelectedGameObject = gameObject; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = string.Empty;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public bool isFocused { get; private set; }

        public void ActivateInputField() { isFocused = true; }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        float current;
        public ScrollEvent onValueChanged = new ScrollEvent();

        public float value
        {
            get { return current; }
            set { current = value; onValueChanged.Invoke(value); }
        }
    }

    /// <summary>
    /// Moves its content from the left edge (0) to the right edge (1): the content's x is minus the
    /// position times the width that overhangs the view.
    /// </summary>
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        Scrollbar bar;
        float position;

        public Scrollbar horizontalScrollbar
        {
            get { return bar; }
            set
            {
                bar = value;
                bar.onValueChanged.AddListener(v => horizontalNormalizedPosition = v);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return position; }
            set
            {
                position = value;
                float overhang = content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x;
                content.anchoredPosition = new Vector2(-value * overhang, content.anchoredPosition.y);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
    }

    public class BaseEventData { }

    public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }

    /// <summary>Pointer down and up lists, as the level page's arrows use them.</summary>
    public class EventTrigger : Behaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>Stand-in only: the pointer going down or up on this object.</summary>
        public void Raise(EventTriggerType type)
        {
            foreach (Entry e in triggers)
            {
                if (e.eventID == type) e.callback.Invoke(new BaseEventData());
            }
        }
    }
}
