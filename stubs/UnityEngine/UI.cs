// Stand-in for Unity's UI, events and event system (part of the engine stand-in): texts, images,
// buttons, a ScrollRect whose normalized position moves its content and stays in step with its
// scrollbar, UnityEvent, and EventTrigger with its entries. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public FontStyle fontStyle;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;

        public void SetNativeSize()
        {
            if (sprite != null)
                ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : Events.UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        [SerializeField] float position;

        /// <summary>Setting it moves the ScrollRect that listens; NaN is kept as it is, as in Unity.</summary>
        public float value
        {
            get => position;
            set
            {
                position = value < 0 ? 0 : value > 1 ? 1 : value;
                onValueChanged.Invoke(position);
            }
        }

        internal void SetValueWithoutNotify(float input) => position = input;
    }

    /// <summary>
    /// A horizontal ScrollRect whose content is stretched over its viewport: the content's extra width
    /// (its sizeDelta.x) is the scrollable range, and position 0 to 1 moves the content 0 to -range.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Scrollbar horizontalScrollbar;

        void Awake()
        {
            if (horizontalScrollbar != null)
                horizontalScrollbar.onValueChanged.AddListener(SetHorizontal);
        }

        void SetHorizontal(float value)
        {
            content.anchoredPosition = new Vector2(-value * content.sizeDelta.x, content.anchoredPosition.y);
        }

        public float horizontalNormalizedPosition
        {
            get => content.sizeDelta.x > 0 ? -content.anchoredPosition.x / content.sizeDelta.x : 0;
            set
            {
                SetHorizontal(value);
                if (horizontalScrollbar != null) horizontalScrollbar.SetValueWithoutNotify(value);
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}
