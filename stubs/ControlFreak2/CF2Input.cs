// Stand-in for ControlFreak2's CF2Input (touch controls): buttons and axes set by the host.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static CF2Input()
        {
            // Down states (and one-frame presses) last for the frame they were given in.
            Engine.OnTweenUpdate += dt =>
            {
                down.Clear();
                pressed.Clear();
            };
            Engine.OnReset += () =>
            {
                held.Clear();
                down.Clear();
                pressed.Clear();
                axes.Clear();
            };
        }

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0f;
        }

        public static bool GetButton(string name)
        {
            return held.Contains(name) || pressed.Contains(name);
        }

        public static bool GetButtonDown(string name)
        {
            return down.Contains(name);
        }

        // Host: hold (true) or release (false) a button; a new hold is also "down" for the next frame.
        public static void SetButton(string name, bool on)
        {
            if (on && held.Add(name))
                down.Add(name);
            if (!on)
                held.Remove(name);
        }

        // Host: press and release a button within the next frame.
        public static void PressButton(string name)
        {
            down.Add(name);
            pressed.Add(name);
        }

        // Host: set an axis value (-1..1); it stays until set again.
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }
    }
}
