// Stand-in for UnityEngine.UI.Dropdown: a list of options, the selected index (value) and the caption that shows it.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        /// <summary>The Text that shows the selected option (wired by the scene, as in the inspector).</summary>
        public Text captionText;
        List<OptionData> optionList = new List<OptionData>();
        int selected;

        /// <summary>The index of the selected option; a change is clamped to the options.</summary>
        public int value
        {
            get { return selected; }
            set
            {
                if (optionList.Count == 0 || Mathf.Clamp(value, 0, optionList.Count - 1) == selected) return;
                selected = Mathf.Clamp(value, 0, optionList.Count - 1);
                RefreshShownValue();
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
