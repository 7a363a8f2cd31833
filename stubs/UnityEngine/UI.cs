// Stand-in for the game engine's UI and event types (UnityEngine.UI, UnityEngine.Events): the
// widgets keep their state; the host's taps call their events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                try { call(); }
                catch (Exception e) { Frame.Report(e); }
            }
        }
    }

    /// <summary>
    /// This one has no RemoveAllListeners, unlike UnityEvent above and in Unity.
    /// </summary>
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                try { call(arg0); }
                catch (Exception e) { Frame.Report(e); }
            }
        }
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
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
        public Material material = new Material();
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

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
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
