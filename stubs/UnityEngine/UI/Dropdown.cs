// Stand-in for UnityEngine.UI.Dropdown: a list of options, the selected index (value) and the caption that shows it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        /// <summary>The Text that shows the selected option (wired by the scene, as in the inspector).</summary>
        public Text captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();
        List<OptionData> optionList = new List<OptionData>();
        int selected;

        public List<OptionData> options { get { return optionList; } set { optionList = value; RefreshShownValue(); } }

        /// <summary>The index of the selected option; a change is clamped to the options and invokes onValueChanged.</summary>
        public int value
        {
            get { return selected; }
            set
            {
                if (optionList.Count == 0 || Mathf.Clamp(value, 0, optionList.Count - 1) == selected) return;
                selected = Mathf.Clamp(value, 0, optionList.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(selected);
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            optionList.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            optionList.Clear();
            selected = 0;
            RefreshShownValue();
        }

        void RefreshShownValue()
        {
            if (captionText != null) captionText.text = optionList.Count > 0 ? optionList[Mathf.Clamp(selected, 0, optionList.Count - 1)].text : "";
        }
    }
}
