// Stand-in for Unity's UI: events, Text, Image, Button, Slider and the EventSystem. Nothing is
// drawn; the components hold their values and the host clicks buttons by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

        // Joins the event to a method of a component, as the editor's inspector does; a copy made
        // by Instantiate calls the copied component.
        public void AddPersistentListener(Object target, string methodName)
        {
            persistent.Add(new KeyValuePair<Object, string>(target, methodName));
        }

        protected void invokePersistent(object argument)
        {
            foreach (KeyValuePair<Object, string> call in persistent.ToArray())
            {
                MethodInfo m = call.Key.GetType().GetMethod(call.Value);
                try
                {
                    m.Invoke(call.Key, m.GetParameters().Length == 0 ? null : new[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    PlayerLoop.report(e.InnerException);
                }
            }
        }

        protected static void guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                PlayerLoop.report(e);
            }
        }

        internal UnityEventBase copy(Dictionary<object, object> map)
        {
            var c = (UnityEventBase)MemberwiseClone();
            c.persistent = new List<KeyValuePair<Object, string>>();
            foreach (KeyValuePair<Object, string> call in persistent)
                c.persistent.Add(new KeyValuePair<Object, string>(map.ContainsKey(call.Key) ? (Object)map[call.Key] : call.Key, call.Value));
            c.clearRuntime();
            return c;
        }

        internal abstract void clearRuntime();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            invokePersistent(null);
            foreach (UnityAction call in calls.ToArray())
                guard(() => call());
        }

        internal override void clearRuntime() { calls = new List<UnityAction>(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            invokePersistent(arg0);
            foreach (UnityAction<T0> call in calls.ToArray())
                guard(() => call(arg0));
        }

        internal override void clearRuntime() { calls = new List<UnityAction<T0>>(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public Color color = Color.white;

        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                // Any float is stored as given. This stub has no minValue or maxValue and never
                // clamps, unlike Unity's Slider, which clamps the value to its range (0 to 1 by
                // default).
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject;

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}
