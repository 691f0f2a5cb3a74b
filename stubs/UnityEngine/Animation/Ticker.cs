// Stand-in for the engine's per-frame update of its own components: audio playheads and animator states
// register here while they are live and advance once at the end of every frame.
using System.Collections.Generic;

namespace StandIn
{
    internal interface ITicked { void Tick(); }

    internal static class Ticker
    {
        static readonly List<ITicked> live = new List<ITicked>();
        static bool hooked;
        static Ticker() { Engine.Resetting += () => { live.Clear(); hooked = false; }; }

        internal static void Add(ITicked component)
        {
            if (!hooked) { Engine.FrameEnded += Tick; hooked = true; }
            if (!live.Contains(component)) live.Add(component);
        }
        internal static void Remove(ITicked component) { live.Remove(component); }
        static void Tick() { foreach (ITicked c in live) c.Tick(); }
    }
}
