// Stand-in for Unity's TextMesh: its text, shown on the run's output whenever it changes.
using StandIn;

namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        string shown = "";

        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                Engine.ShowText(this, value);
            }
        }
    }
}
