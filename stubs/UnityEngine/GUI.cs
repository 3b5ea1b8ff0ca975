// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUISkin, GUIContent) as the game uses it (the engine is not available here).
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
        public bool wordWrap;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal = other.normal; fontSize = other.fontSize; wordWrap = other.wordWrap; }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle box = new GUIStyle();
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUI
    {
        static readonly List<string> s_pressed = new List<string>();
        static List<string> s_drawing = new List<string>();

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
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

        public static bool Button(Rect position, string text) => Button(position, text, skin.button);
        public static bool Button(Rect position, GUIContent content) => Button(position, content.text, skin.button);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            s_drawing.Add(text);
            return enabled && s_pressed.Remove(text);
        }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
    }
}
