// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events): text, images, buttons,
// dropdown, input field and slider as plain components; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T value) { foreach (Action<T> call in listeners.ToArray()) call(value); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = string.Empty; }
    public class Image : Behaviour { public Sprite sprite; public float fillAmount = 1; }
    public class RawImage : Behaviour { public Texture texture; }
    public class Button : Behaviour { public readonly UnityEvent onClick = new UnityEvent(); }
    public class InputField : Behaviour { public string text = string.Empty; }
    public class Slider : Behaviour { public float value, maxValue = 1; }

    public class Dropdown : Behaviour
    {
        int current;
        public Text captionText;
        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>A new value fires the listeners.</summary>
        public int value
        {
            get => current;
            // Unlike Unity's Dropdown, a new value is neither clamped to an options list nor shown
            // in captionText; only the listeners run.
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
