// Stand-in for Unity's Selectable and Dropdown: the target graphic, the chosen option and its
// change event. Nothing is drawn and no pointer input reaches them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    public partial class Selectable : UIBehaviour
    {
        [SerializeField] private Graphic _targetGraphic;

        public Graphic targetGraphic
        {
            get { return _targetGraphic; }
            set { _targetGraphic = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public partial class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [Serializable]
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        [SerializeField] private int _value;
        [SerializeField] private List<OptionData> _options = new List<OptionData>();
        [SerializeField] private DropdownEvent _onValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return _options; }
        }

        public DropdownEvent onValueChanged
        {
            get { return _onValueChanged; }
        }

        // As in Unity: with no options the value stays; otherwise it is clamped to an option index
        // and a change is reported to onValueChanged.
        public int value
        {
            get { return _value; }
            set
            {
                if (value == _value || _options.Count == 0)
                    return;
                _value = Mathf.Clamp(value, 0, _options.Count - 1);
                _onValueChanged.Invoke(_value);
            }
        }
    }
}
