// Stand-in for TextMesh Pro (TMPro): the UI text, the input field and its caret. Nothing is
// drawn; the input field keeps its text, raising onValueChanged when it changes, and sends
// onSelect/onDeselect when the event system selects or deselects it.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    /// <summary>The blinking caret that an input field shows while it is being typed in.</summary>
    public class TMP_SelectionCaret : Graphic
    {
    }

    public class TMP_InputField : Selectable, ISelectHandler, IDeselectHandler
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();

        /// <summary>The text, cut to characterLimit (0 is no limit); a change raises onValueChanged.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                var t = value ?? "";
                if (m_CharacterLimit > 0 && t.Length > m_CharacterLimit) t = t.Substring(0, m_CharacterLimit);
                if (t == m_Text) return;
                m_Text = t;
                m_OnValueChanged.Invoke(t);
            }
        }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                text = m_Text;
            }
        }

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }

        public void OnSelect(BaseEventData eventData) => m_OnSelect.Invoke(m_Text);
        public void OnDeselect(BaseEventData eventData) => m_OnDeselect.Invoke(m_Text);
    }
}
