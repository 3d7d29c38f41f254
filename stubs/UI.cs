// Stands in for Unity UI (UnityEngine.UI) and TextMesh Pro (TMPro): the controls the scripts use.
// A value set in code fires onValueChanged when it changes, as Unity's does; the host's part fires
// an input field's events. Unity is not on these machines; only the members called are here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// The stand-in's own base for a control's value: setting another value fires onValueChanged.
    /// </summary>
    public class ValueControl<T> : MonoBehaviour
    {
        private T current;
        public Action<T> onValueChanged;

        protected T Current
        {
            get => current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(current, value))
                    return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }

    public class Slider : ValueControl<float>
    {
        public float value { get => Current; set => Current = value; }
    }

    public class Image : MonoBehaviour { }

    public class Toggle : ValueControl<bool>
    {
        public bool isOn { get => Current; set => Current = value; }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : ValueControl<int>
    {
        public int value { get => Current; set => Current = value; }
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public Action<string> onSelect, onSubmit, onDeselect;
    }
}
