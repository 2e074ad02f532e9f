// Stand-in for the Unity engine's UI (UnityEngine.UI) and events: texts, images, buttons and toggles
// that keep their values and call their listeners. Nothing is drawn; the host prints them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void RemoveListener(Action call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => calls.Add(call);
        public void Invoke(T value) { foreach (Action<T> call in calls.ToArray()) call(value); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = new Color(1, 1, 1, 1);
    }

    // A copy gets its own event, without the listeners added at run time.
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();

        internal override Component CloneTo(GameObject owner)
        {
            var copy = (Button)base.CloneTo(owner);
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Toggle : Behaviour
    {
        bool on;

        public UnityEvent<bool> onValueChanged { get; private set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override Component CloneTo(GameObject owner)
        {
            var copy = (Toggle)base.CloneTo(owner);
            copy.onValueChanged = new UnityEvent<bool>();
            return copy;
        }
    }
}
