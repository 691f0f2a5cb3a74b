// Stand-in for Rewired's Joystick: a connected controller, known here by its name only.
namespace Rewired
{
    public class Joystick
    {
        internal Joystick(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }
}
