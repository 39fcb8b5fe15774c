// Stand-in for Unity's UI controls: Selectable, ColorBlock, Button, Toggle, ToggleGroup, Slider, InputField and Dropdown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1, 1, 1), highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
        };
    }

    /// <summary>Base of the controls: tracks pointer and selection state and shows it through DoStateTransition.</summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// Only ColorTint exists here, and transition cannot be set. Unity also offers None,
        /// SpriteSwap and Animation.
        /// </summary>
        public enum Transition { ColorTint = 1 }
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        bool isPointerInside, isPointerDown, hasSelection;

        public Transition transition => m_Transition;
        public ColorBlock colors { get => m_Colors; set { m_Colors = value; OnSetProperty(); } }
        public Graphic targetGraphic { get => m_TargetGraphic; set { m_TargetGraphic = value; OnSetProperty(); } }
        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                OnSetProperty();
            }
        }

        /// <summary>
        /// Only the flag counts here. Unity's also returns false inside a CanvasGroup that blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;

        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled : isPointerDown ? SelectionState.Pressed
            : hasSelection || isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            isPointerDown = isPointerInside = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            isPointerDown = isPointerInside = hasSelection = false;
            DoStateTransition(currentSelectionState, true);
            base.OnDisable();
        }

        void OnSetProperty() { if (IsActive()) DoStateTransition(currentSelectionState, false); }
        void Evaluate(BaseEventData e) { if (IsActive() && IsInteractable()) DoStateTransition(currentSelectionState, false); }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (!gameObject.activeInHierarchy || m_TargetGraphic == null) return;
            Color c = state switch
            {
                SelectionState.Highlighted => m_Colors.highlightedColor,
                SelectionState.Pressed => m_Colors.pressedColor,
                SelectionState.Disabled => m_Colors.disabledColor,
                _ => m_Colors.normalColor,
            };
            m_TargetGraphic.CrossFadeColor(c * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        /// <summary>
        /// Any pointer button counts here. Unity's Selectable ignores presses and releases of
        /// buttons other than the left.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
            Evaluate(eventData);
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
            Evaluate(eventData);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; Evaluate(eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; Evaluate(eventData); }
        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; Evaluate(eventData); }
        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; Evaluate(eventData); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;

        /// <summary>
        /// Any button clicks here, and there is no submit handling. Unity's Button reacts only to
        /// the left button, and also to submit events.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;

        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public ToggleGroup group { get => m_Group; set { SetToggleGroup(value, true); } }

        protected override void OnEnable() { base.OnEnable(); SetToggleGroup(m_Group, false); }
        protected override void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); base.OnDisable(); }

        void SetToggleGroup(ToggleGroup newGroup, bool notify)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (IsActive()) newGroup?.RegisterToggle(this);
            m_Group = newGroup;
            if (newGroup != null && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this, notify);
        }

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            // With no allowSwitchOff here, the group's only toggle that is on can never be turned
            // off. Unity's group permits that when allowSwitchOff is set.
            if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn()))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }

    /// <summary>Keeps at most one of its toggles on.</summary>
    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
        internal void UnregisterToggle(Toggle t) => m_Toggles.Remove(t);
        public bool AnyTogglesOn() => m_Toggles.Any(t => t.isOn);

        /// <summary>
        /// No membership check here. Unity's throws ArgumentException for a toggle not in the
        /// group.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in m_Toggles.ToArray())
                if (t != toggle) t.Set(false, sendCallback);
        }

        /// <summary>One toggle must be on: the first registered one if none is.</summary>
        protected override void Start()
        {
            base.Start();
            var on = m_Toggles.Where(t => t.isOn).ToList();
            if (on.Count > 1) NotifyToggleOn(on[0]);
            else if (on.Count == 0 && m_Toggles.Count > 0) m_Toggles[0].isOn = true;
        }
    }

    /// <summary>
    /// Pointer input never moves the value here. Unity's slider sets it from where the handle is
    /// pressed or dragged.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged => m_OnValueChanged;
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }
        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }

        float ClampValue(float v)
        {
            v = Mathf.Clamp(v, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            return m_WholeNumbers ? Mathf.Round(v) : v;
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = ClampValue(input);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] protected string m_Text = string.Empty;
        /// <summary>
        /// Setting text raises no event here. Unity's InputField invokes onValueChanged when its
        /// text changes.
        /// </summary>
        public string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }

    /// <summary>
    /// Clicking opens no option list here and no caption is shown. Unity's Dropdown does both.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            public OptionData(string text) { m_Text = text; }
            public string text => m_Text;
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options => m_Options;
        public DropdownEvent onValueChanged => m_OnValueChanged;
        /// <summary>Clamped to the options; a change raises onValueChanged.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (m_Options.Count == 0) return;
                value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (value == m_Value) return;
                m_Value = value;
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }
}
