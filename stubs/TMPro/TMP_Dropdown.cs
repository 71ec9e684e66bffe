// Stand-in for TextMesh Pro's dropdown (TMPro.TMP_Dropdown): its options, the chosen value (a
// change raises onValueChanged) shown in the caption text. A click opens the list as a child
// object "Dropdown List"/Viewport/Content holding an inactive item template, then one item per
// option with a TextMeshProUGUI label; clicking an item chooses it and closes the list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private TextMeshProUGUI m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        private GameObject m_List;

        /// <summary>The text that shows the chosen option.</summary>
        public TextMeshProUGUI captionText { get => m_CaptionText; set => m_CaptionText = value; }

        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>The chosen option's index, kept within the options.</summary>
        public int value
        {
            get => m_Value;
            set => SetValue(value, true);
        }

        /// <summary>Chooses an option without sending onValueChanged.</summary>
        public void SetValueWithoutNotify(int input) => SetValue(input, false);

        private void SetValue(int value, bool notify)
        {
            var v = Math.Max(0, Math.Min(value, m_Options.Count - 1));
            if (v == m_Value) return;
            m_Value = v;
            RefreshShownValue();
            if (notify) m_OnValueChanged.Invoke(v);
        }

        /// <summary>Removes every option; the choice goes back to the first.</summary>
        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (var option in options) m_Options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText != null) m_CaptionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : "";
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_List != null) Hide();
            else Show();
        }

        public void Show()
        {
            if (m_List != null || !isActiveAndEnabled || !interactable) return;
            m_List = Child("Dropdown List", transform);
            var content = Child("Content", Child("Viewport", m_List.transform).transform).transform;
            Child("Item", content).SetActive(false);
            for (var i = 0; i < m_Options.Count; i++)
            {
                var item = Child($"Item {i}: {m_Options[i].text}", content);
                var handler = item.AddComponent<Item>();
                (handler.m_Dropdown, handler.m_Index) = (this, i);
                Child("Item Label", item.transform).AddComponent<TextMeshProUGUI>().text = m_Options[i].text;
            }
        }

        public void Hide()
        {
            if (m_List != null) Object.Destroy(m_List);
            m_List = null;
        }

        private static GameObject Child(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        private class Item : MonoBehaviour, IPointerClickHandler
        {
            internal TMP_Dropdown m_Dropdown;
            internal int m_Index;

            public void OnPointerClick(PointerEventData eventData)
            {
                m_Dropdown.value = m_Index;
                m_Dropdown.Hide();
            }
        }
    }
}
