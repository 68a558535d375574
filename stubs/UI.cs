// Stand-in for Unity's UI, EventSystems, Events, TextMesh Pro, Input System, Audio and URP packages, as the game's scripts call them.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// The event, UI, TextMesh Pro and Input System types keep only what the game's scripts call,
    /// and the host drives clicks, drags and key reads.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ForEach(l => l(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public float fadeDuration;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { fadeDuration = 0.1f };
        internal bool Clickable => isActiveAndEnabled && interactable;
    }

    /// <summary>A click from the host (OnPointerClick) invokes onClick, unless the button is disabled or not interactable.</summary>
    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// Unity also returns early unless eventData.button is the left button; this stub never
        /// reads eventData, so passing null works here.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable) isOn = !isOn;
        }
    }

    /// <summary>Dragging moves content by the pointer's delta.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public Transform content;
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        /// <summary>
        /// Unity's ScrollRect moves content only during a drag begun with OnBeginDrag, converts the
        /// delta to local space and applies elasticity; this stub adds the raw delta on every call.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) => content.position = (Vector2)content.position + eventData.delta;
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        public int value;
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>Read from the keys that the host binds: buttons with AddBinding, an axis with AddAxisBinding.</summary>
    [Serializable]
    public class InputAction
    {
        List<KeyCode> buttons = new List<KeyCode>();
        List<(KeyCode negative, KeyCode positive)> axes = new List<(KeyCode, KeyCode)>();
        public bool enabled { get; private set; }

        public void AddBinding(KeyCode key) => buttons.Add(key);
        public void AddAxisBinding(KeyCode negative, KeyCode positive) => axes.Add((negative, positive));
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        float Value(Func<KeyCode, bool> held)
        {
            if (!enabled) return 0;
            foreach (KeyCode key in buttons) if (held(key)) return 1;
            foreach (var (negative, positive) in axes)
            {
                float v = (held(positive) ? 1 : 0) - (held(negative) ? 1 : 0);
                if (v != 0) return v;
            }
            return 0;
        }

        public TValue ReadValue<TValue>() where TValue : struct => (TValue)(object)Value(Input.GetKey);
        public bool WasPressedThisFrame() => Value(Input.GetKey) != 0 && Value(Input.WasHeld) == 0;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour { }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour { }
}
