// Stand-in for Unity's immediate-mode GUI and Screen: labels are recorded, a button is "clicked"
// when the host clicks its text. Nothing is drawn. Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static readonly HashSet<string> s_nextClicks = new HashSet<string>();
        static HashSet<string> s_clicks = new HashSet<string>();
        static List<string> s_drawing = new List<string>();
        /// <summary>What the last frame's OnGUI drew.</summary>
        internal static List<string> s_drawn = new List<string>();

        internal static void BeginFrame()
        {
            s_clicks = new HashSet<string>(s_nextClicks);
            s_nextClicks.Clear();
            s_drawing = new List<string>();
        }
        internal static void EndFrame() { s_drawn = s_drawing; s_clicks.Clear(); }
        internal static void Reset() { s_nextClicks.Clear(); s_clicks.Clear(); s_drawing = new List<string>(); s_drawn = new List<string>(); }

        public static void Label(Rect position, string text) => s_drawing.Add(text);
        public static bool Button(Rect position, string text)
        {
            s_drawing.Add(text);
            return s_clicks.Contains(text);
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }
}
