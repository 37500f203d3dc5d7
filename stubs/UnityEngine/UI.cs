// Stand-in of Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and pointer events
// (UnityEngine.EventSystems), plain, for running the game's scripts outside Unity. Nothing is drawn: the host
// invokes the buttons' and triggers' events itself.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>Instantiate's copy: a new event holding the same listeners.</summary>
        internal abstract UnityEventBase Copy();

        internal static void Call(Delegate listener, Action call)
        {
            try { call(); }
            catch (Exception e) { Engine.Report(listener.Method.DeclaringType?.Name + "." + listener.Method.Name, e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (UnityAction l in listeners.ToArray()) Call(l, () => l());
        }
        internal override UnityEventBase Copy()
        {
            var e = (UnityEvent)MemberwiseClone();
            e.listeners = new List<UnityAction>(listeners);
            return e;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> l in listeners.ToArray()) Call(l, () => l(arg0));
        }
        internal override UnityEventBase Copy()
        {
            var e = (UnityEvent<T0>)MemberwiseClone();
            e.listeners = new List<UnityAction<T0>>(listeners);
            return e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>Holds the pointer-down and pointer-up events of a held button; the host invokes them.</summary>
    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// Unity's EventTrigger has no such fields. It holds a triggers list of entries keyed by
        /// event type and is reached through the event system.
        /// </summary>
        public UnityEvent pointerDown = new UnityEvent();
        public UnityEvent pointerUp = new UnityEvent();
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    /// <summary>Setting isOn to a new value fires onValueChanged.</summary>
    public class Toggle : MonoBehaviour
    {
        bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    /// <summary>value is kept within minValue..maxValue (0..1 by default); a change fires onValueChanged.</summary>
    public class Slider : MonoBehaviour
    {
        float min, max = 1f, current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value
        {
            get => current;
            set
            {
                float v = value < min ? min : value > max ? max : value;
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
