// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUISkin) as the game uses it (the engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        static readonly List<string> s_pressed = new List<string>();
        static List<string> s_drawing = new List<string>();

        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool enabled { get; set; } = true;

        // Host hooks: press a button by its label during the next OnGUI pass; the button labels drawn in the last pass.
        public static void Press(string label) { s_pressed.Add(label); }
        public static IList<string> Labels { get; private set; } = new List<string>();

        internal static void BeginPass() { s_drawing = new List<string>(); }

        internal static void EndPass()
        {
            Labels = s_drawing;
            s_pressed.Clear();
        }

        internal static void Reset()
        {
            s_pressed.Clear();
            s_drawing = new List<string>();
            Labels = new List<string>();
            skin = new GUISkin();
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            s_drawing.Add(text);
            return enabled && s_pressed.Remove(text);
        }
    }
}
