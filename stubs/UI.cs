// Stands in for Unity UI (UnityEngine.UI) and TextMesh Pro (TMPro): the controls the scripts use.
// A value set in code fires onValueChanged when it changes, as Unity's does; the host's part fires
// an input field's events. Unity is not on these machines; only the members called are here.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float current;
        public Action<float> onValueChanged;

        public float value
        {
            get => current;
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }

    public class Image : MonoBehaviour { }

    public class Toggle : MonoBehaviour
    {
        private bool on;
        public Action<bool> onValueChanged;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : MonoBehaviour
    {
        private int current;
        public Action<int> onValueChanged;

        public int value
        {
            get => current;
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public Action<string> onSelect, onSubmit, onDeselect;
    }
}
