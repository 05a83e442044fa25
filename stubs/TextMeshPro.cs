// Stand-in for TextMeshPro (TMPro): the text and events the scripts in src/ use; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }

    public class TMP_InputField : MonoBehaviour
    {
        string current = "";

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onSubmit = new UnityEvent<string>();

        /// <summary>
        /// Setting a different text raises onValueChanged.
        /// </summary>
        public string text
        {
            get => current;
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);

        // There is no keyboard here to hand the focus to.
        public void ActivateInputField() { }
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData(string text) => this.text = text;
            public OptionData(Sprite image) => this.image = image;

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }
    }
}
