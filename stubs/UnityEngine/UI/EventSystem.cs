// Stand-in for UnityEngine.EventSystems.EventSystem: the current selection of the UI, and whether the pointer is over it.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;
        GameObject selected;
        public static EventSystem current
        {
            get { return currentSystem; }
            set { currentSystem = value; }
        }
        public GameObject currentSelectedGameObject { get { return selected; } }
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
        /// <summary>True when the mouse lies on a live raycast-target Graphic, its RectTransform read as screen pixels
        /// (an overlay canvas).</summary>
        public bool IsPointerOverGameObject()
        {
            Vector3 mouse = Input.mousePosition;
            foreach (UnityEngine.UI.Graphic g in FindObjectsOfType<UnityEngine.UI.Graphic>())
            {
                RectTransform rt = g.rectTransform;
                if (!g.isActiveAndEnabled || !g.raycastTarget || ReferenceEquals(rt, null)) continue;
                Rect r = rt.rect;
                Vector3 p = rt.position, s = rt.lossyScale;
                if (new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y).Contains(mouse)) return true;
            }
            return false;
        }
        protected override void OnEnable() { if (currentSystem == null) currentSystem = this; }
        protected override void OnDisable() { if (currentSystem == this) currentSystem = null; }
    }
}
