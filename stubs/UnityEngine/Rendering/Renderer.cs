// Stand-in for Unity's Renderer, MeshRenderer and SkinnedMeshRenderer: `enabled` and the materials, plain data.
// Reading `material` or `materials` gives this renderer its own copies on first access, as Unity does.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool isEnabled = true;
        Material[] slots = new Material[0];

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

        public Material material
        {
            get { return slots.Length == 0 ? null : Own(0); }
            set { if (slots.Length == 0) slots = new Material[1]; slots[0] = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++) Own(i);
                return (Material[])slots.Clone();
            }
        }

        Material Own(int index)
        {
            Material m = slots[index];
            if (m != null && !ReferenceEquals(m.owner, this))
            {
                m = new Material(m);
                m.name += " (Instance)";
                m.owner = this;
                slots[index] = m;
            }
            return m;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
}
