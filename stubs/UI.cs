// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the
// widgets keep the state the scripts set and read, with no rendering, and a Button's
// OnPointerClick invokes its onClick.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>Answers whether the mouse press is on a UI element, as the start pressed it.</summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>
        /// Unity answers this by raycasting the pointer against the UI; here the answer is only the
        /// Input.OnUI flag, so a script sees a press as over the UI exactly when that flag is set.
        /// </summary>
        public bool IsPointerOverGameObject() => Input.OnUI;
    }

    // The base of the UI components. It declares none of the life methods (Awake, Start, ...):
    // the engine finds those by name, and scripts such as MyButton declare their own.
    public class UIBehaviour : MonoBehaviour
    {
        public UIBehaviour() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class BaseEventData
    {
        public BaseEventData() { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData() { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    /// <summary>
    /// Only six of Unity's event types are declared here (Unity also has drag, drop, scroll,
    /// select, move and cancel types), with the same numbers Unity gives them, so Submit stays 15.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Submit = 15 }

    // Forwards each pointer event to the callbacks listed for its type in triggers.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler, ISubmitHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        private List<Entry> _triggers = new List<Entry>();
        public List<Entry> triggers { get { return _triggers; } set { _triggers = value ?? new List<Entry>(); } }

        public EventTrigger() { }

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in _triggers.ToArray())
                if (e != null && e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        private Color _color = Color.white;
        private Material _material;
        public Graphic() { }
        public virtual Color color { get { return _color; } set { _color = value; } }
        // Null until a script sets one (no default UI material).
        public virtual Material material { get { return _material; } set { _material = value; } }
    }

    public class MaskableGraphic : Graphic
    {
        public MaskableGraphic() { }
    }

    public class Text : MaskableGraphic
    {
        private string _text = "";
        private int _fontSize = 14;
        public Text() { }
        public virtual string text { get { return _text; } set { _text = value ?? ""; } }
        public int fontSize { get { return _fontSize; } set { _fontSize = value; } }
    }

    public class Image : MaskableGraphic
    {
        private Sprite _sprite;
        private float _fillAmount = 1f;
        public Image() { }
        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        private bool _interactable = true;
        public Selectable() { }
        public bool interactable { get { return _interactable; } set { _interactable = value; } }

        // Interactable unless switched off here or by a CanvasGroup on this object or a parent.
        public virtual bool IsInteractable()
        {
            if (!_interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) break;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public Button() { }
        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }

        private void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            if (_onClick != null) _onClick.Invoke();
        }

        /// <summary>
        /// The event data is ignored here, so any click presses the button; Unity's Button presses
        /// only for the left mouse button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    // value stays within [minValue, maxValue].
    public class Slider : Selectable
    {
        private float _min = 0f, _max = 1f, _value = 0f;
        public Slider() { }
        public float minValue { get { return _min; } set { _min = value; this.value = _value; } }
        public float maxValue { get { return _max; } set { _max = value; this.value = _value; } }
        public virtual float value
        {
            get { return _value; }
            // Setting value here only clamps and stores it; Unity's Slider also invokes its
            // onValueChanged event when the value changes, and this stub has no such event.
            set { _value = value < _min ? _min : value > _max ? _max : value; }
        }
    }

    public class Toggle : Selectable
    {
        private bool _isOn;
        public Toggle() { }
        /// <summary>
        /// Setting isOn here only stores the flag; Unity's Toggle also invokes onValueChanged and
        /// updates its toggle group, neither of which exists in this stub.
        /// </summary>
        public bool isOn { get { return _isOn; } set { _isOn = value; } }
    }

    // Only switched on and off by the scripts (Behaviour.enabled).
    public class ScrollRect : UIBehaviour
    {
        public ScrollRect() { }
    }
}
