// Stand-in for TextMesh Pro: TMP_Text (shown text is printed), TextMeshProUGUI (the UI text) and TMP_SpriteAsset.
using StandIn;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string shown = "";
        /// <summary>The asset that `<sprite=n>` tags in the text draw from.</summary>
        public TMP_SpriteAsset spriteAsset;
        public virtual string text
        {
            get { return shown; }
            set
            {
                shown = value ?? "";
                if (isActiveAndEnabled) Engine.ShowText(this, shown);
            }
        }
        protected override void OnEnable() { if (shown.Length > 0) Engine.ShowText(this, shown); }
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>A set of sprites that rich text places inline; here a named asset only.</summary>
    public class TMP_SpriteAsset : UnityEngine.Object { }
}
