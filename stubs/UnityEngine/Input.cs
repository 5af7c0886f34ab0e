// Stand-in for Unity's old Input class, KeyCode, Touch and the IMGUI Event: what the host set
// for the frame (mouse, buttons, keys, axes, scroll, double click; no touches). Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, LeftControl }
    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Set by the host between frames; moved into the frame's state when the frame starts.
        internal static Vector3 s_mouse;
        internal static readonly HashSet<int> s_held = new HashSet<int>(), s_nextDown = new HashSet<int>(), s_nextUp = new HashSet<int>();
        internal static readonly HashSet<string> s_keysHeld = new HashSet<string>(), s_nextKeys = new HashSet<string>();
        internal static float s_nextScroll;
        internal static bool s_nextDouble;

        static HashSet<int> s_down = new HashSet<int>(), s_up = new HashSet<int>();
        static HashSet<string> s_keysDown = new HashSet<string>();
        static float s_scroll;
        static Vector3 s_lastMouse, s_mouseDelta;
        internal static bool s_double;

        internal static void BeginFrame()
        {
            s_down = new HashSet<int>(s_nextDown); s_nextDown.Clear();
            s_up = new HashSet<int>(s_nextUp); s_nextUp.Clear();
            s_keysDown = new HashSet<string>(s_nextKeys); s_nextKeys.Clear();
            s_scroll = s_nextScroll; s_nextScroll = 0;
            s_mouseDelta = s_mouse - s_lastMouse; s_lastMouse = s_mouse;
            s_double = s_nextDouble; s_nextDouble = false;
            Event.current = new Event
            {
                type = s_scroll != 0 ? EventType.ScrollWheel : s_double || s_down.Contains(0) ? EventType.MouseDown : EventType.Repaint,
                delta = new Vector2(0, s_scroll),
                clickCount = s_double ? 2 : s_down.Contains(0) ? 1 : 0,
            };
        }
        internal static void EndFrame() { s_down.Clear(); s_up.Clear(); s_keysDown.Clear(); s_scroll = 0; s_double = false; }
        internal static void Reset()
        {
            EndFrame();
            s_mouse = s_lastMouse = s_mouseDelta = Vector3.zero;
            s_held.Clear(); s_nextDown.Clear(); s_nextUp.Clear(); s_keysHeld.Clear(); s_nextKeys.Clear();
            s_nextScroll = 0; s_nextDouble = false;
            Event.current = new Event();
        }

        /// <summary>Unity's string name of a key code.</summary>
        internal static string KeyName(KeyCode key) => key switch { KeyCode.LeftControl => "left ctrl", _ => key.ToString().ToLowerInvariant() };

        public static Vector3 mousePosition => s_mouse;
        public static bool GetMouseButton(int button) => s_held.Contains(button) || s_down.Contains(button);
        public static bool GetMouseButtonDown(int button) => s_down.Contains(button);
        public static bool GetMouseButtonUp(int button) => s_up.Contains(button);
        /// <summary>
        /// Any key name other than the ones the host has set just gives false in this stub, while
        /// Unity throws an ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) => s_keysHeld.Contains(name) || s_keysDown.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(KeyName(key));
        public static bool GetKeyDown(string name) => s_keysDown.Contains(name);
        /// <summary>"Mouse X"/"Mouse Y" are the mouse's move this frame (sensitivity 0.1).</summary>
        public static float GetAxis(string axisName) =>
            axisName == "Mouse ScrollWheel" && s_scroll != 0 ? s_scroll
            : axisName == "Mouse X" ? s_mouseDelta.x * 0.1f : axisName == "Mouse Y" ? s_mouseDelta.y * 0.1f : 0f;
        /// <summary>
        /// Always 0 in this stub, and GetTouch throws for every index, whereas Unity reports the
        /// touches that are actually on the screen.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
    }

    public enum EventType { MouseDown, ScrollWheel, Repaint }

    /// <summary>The IMGUI event of the frame's OnGUI pass (one pass per frame here).</summary>
    public class Event
    {
        public static Event current { get; internal set; } = new Event();
        public EventType type { get; set; } = EventType.Repaint;
        public Vector2 delta { get; set; }
        public int clickCount { get; set; }
    }
}
