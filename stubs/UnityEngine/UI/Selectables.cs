// Stand-in for UnityEngine.UI's selectables: Selectable, Button, Toggle, Slider, Dropdown, InputField and ScrollRect hold their state and fire their events.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool _interactable = true;
        public bool interactable { get => _interactable; set => _interactable = value; }
        Graphic _targetGraphic;
        public Graphic targetGraphic
        {
            get { if (_targetGraphic == null) _targetGraphic = GetComponent<Graphic>(); return _targetGraphic; }
            set => _targetGraphic = value;
        }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        // Interactable only if every enabled CanvasGroup on the way up allows interaction, as in Unity.
        public virtual bool IsInteractable()
        {
            if (!_interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }

        // Keyboard focus has no effect headless.
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        UnityEvent _onClick = new UnityEvent();
        public UnityEvent onClick => _onClick;
        /// <summary>
        /// eventData is ignored, so a click with any pointer button presses the button; Unity's
        /// Button answers only the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) _onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        UnityEvent<bool> _onValueChanged = new UnityEvent<bool>();
        public UnityEvent<bool> onValueChanged => _onValueChanged;
        bool _isOn;
        public bool isOn
        {
            get => _isOn;
            set { if (_isOn == value) return; _isOn = value; _onValueChanged.Invoke(value); }
        }
        public void SetIsOnWithoutNotify(bool value) => _isOn = value;
        /// <summary>
        /// As with Button, any pointer button toggles here, where Unity reacts only to the left
        /// button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        UnityEvent<float> _onValueChanged = new UnityEvent<float>();
        public UnityEvent<float> onValueChanged => _onValueChanged;
        float _minValue, _maxValue = 1f, _value;
        bool _wholeNumbers;
        public float minValue { get => _minValue; set { _minValue = value; Set(_value); } }
        public float maxValue { get => _maxValue; set { _maxValue = value; Set(_value); } }
        public bool wholeNumbers { get => _wholeNumbers; set { _wholeNumbers = value; Set(_value); } }
        public float value { get => _wholeNumbers ? Mathf.Round(_value) : _value; set => Set(value); }
        public void SetValueWithoutNotify(float input) => Set(input, false);

        void Set(float input, bool notify = true)
        {
            float v = Mathf.Clamp(input, _minValue, _maxValue);
            if (_wholeNumbers) v = Mathf.Round(v);
            if (_value == v) return;
            _value = v;
            if (notify) _onValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        UnityEvent<int> _onValueChanged = new UnityEvent<int>();
        public UnityEvent<int> onValueChanged => _onValueChanged;
        List<OptionData> _options = new List<OptionData>();
        public List<OptionData> options { get => _options; set { _options = value; RefreshShownValue(); } }
        Text _captionText;
        public Text captionText { get => _captionText; set { _captionText = value; RefreshShownValue(); } }
        int _value;
        public int value
        {
            get => _value;
            set
            {
                if (value == _value || _options.Count == 0) return;
                _value = Mathf.Clamp(value, 0, _options.Count - 1);
                RefreshShownValue();
                _onValueChanged.Invoke(_value);
            }
        }

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (_captionText != null)
                _captionText.text = _options.Count > 0 ? _options[Mathf.Clamp(_value, 0, _options.Count - 1)].text : "";
        }
    }

    public class InputField : Selectable
    {
        UnityEvent<string> _onValueChanged = new UnityEvent<string>();
        UnityEvent<string> _onEndEdit = new UnityEvent<string>();
        public UnityEvent<string> onValueChanged => _onValueChanged;
        public UnityEvent<string> onEndEdit => _onEndEdit;
        string _text = "";
        /// <summary>
        /// Apart from null becoming empty, the text is kept as given; Unity's InputField also cuts
        /// it to the character limit, runs its character validation and strips line breaks in
        /// single-line mode.
        /// </summary>
        public string text
        {
            get => _text;
            set { string v = value ?? ""; if (_text == v) return; _text = v; _onValueChanged.Invoke(v); }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition = 1f;
    }
}
