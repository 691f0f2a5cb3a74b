// Stand-in for Rewired's Player: action buttons and axes by action name, set by the start program's input.
using System.Collections.Generic;
using StandIn;

namespace Rewired
{
    public class Player
    {
        private sealed class ButtonState
        {
            public bool pressed;
            public int changedFrame = -1;
        }

        private readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();
        private readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal Player()
        {
        }

        public ControllerHelper controllers { get; } = new ControllerHelper();

        public float GetAxis(string actionName)
        {
            return axes.TryGetValue(actionName, out float value) ? value : 0f;
        }

        public bool GetButton(string actionName)
        {
            return buttons.TryGetValue(actionName, out ButtonState state) && state.pressed;
        }

        /// <summary>True only in the frame in which the button went from up to down.</summary>
        public bool GetButtonDown(string actionName)
        {
            return buttons.TryGetValue(actionName, out ButtonState state) && state.pressed && state.changedFrame == UnityEngine.Time.frameCount;
        }

        /// <summary>True only in the frame in which the button went from down to up.</summary>
        public bool GetButtonUp(string actionName)
        {
            return buttons.TryGetValue(actionName, out ButtonState state) && !state.pressed && state.changedFrame == UnityEngine.Time.frameCount;
        }

        public bool GetAnyButtonDown()
        {
            foreach (ButtonState state in buttons.Values)
            {
                if (state.pressed && state.changedFrame == UnityEngine.Time.frameCount)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Stand-in only: the start program presses (true) or releases (false) an action button.</summary>
        public void SetButton(string actionName, bool pressed)
        {
            if (!buttons.TryGetValue(actionName, out ButtonState state))
            {
                state = new ButtonState();
                buttons[actionName] = state;
            }
            if (state.pressed != pressed)
            {
                state.pressed = pressed;
                state.changedFrame = UnityEngine.Time.frameCount;
            }
        }

        /// <summary>Stand-in only: the start program sets an action axis; it keeps its value until set again.</summary>
        public void SetAxis(string actionName, float value)
        {
            axes[actionName] = value;
        }

        internal void Reset()
        {
            buttons.Clear();
            axes.Clear();
            controllers.Reset();
        }

        public sealed class ControllerHelper
        {
            private readonly List<Joystick> joysticks = new List<Joystick>();

            internal ControllerHelper()
            {
                Reset();
            }

            /// <summary>One joystick named by the REWIRED_JOYSTICK setting, or none when it is empty.</summary>
            public IList<Joystick> Joysticks
            {
                get { return joysticks.AsReadOnly(); }
            }

            internal void Reset()
            {
                joysticks.Clear();
                string name = Engine.Setting("REWIRED_JOYSTICK", "");
                if (name != "")
                {
                    joysticks.Add(new Joystick(name));
                }
            }
        }
    }
}
