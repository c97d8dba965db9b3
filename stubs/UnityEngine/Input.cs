// Part of the Unity engine stand-in: Input and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    /// <summary>Holds what the start or a test sets through StandIn.SetMousePosition / SetMouseButton / SetKey / SetTouches /
    /// SetAxis. A press or release made between frames shows as GetMouseButtonDown/Up (GetKeyDown/Up) during the next frame.</summary>
    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static Touch[] s_Touches = new Touch[0];
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_PressedSince = new HashSet<KeyCode>(), s_ReleasedSince = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

        internal static void SetButton(KeyCode key, bool pressed)
        {
            if (pressed == s_Held.Contains(key)) return;
            if (pressed) { s_Held.Add(key); s_PressedSince.Add(key); }
            else { s_Held.Remove(key); s_ReleasedSince.Add(key); }
        }

        internal static void BeginFrame()
        {
            s_Down = s_PressedSince;
            s_Up = s_ReleasedSince;
            s_PressedSince = new HashSet<KeyCode>();
            s_ReleasedSince = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_MousePosition = Vector3.zero;
            s_Touches = new Touch[0];
            s_Axes.Clear();
            s_Held.Clear();
            s_PressedSince.Clear();
            s_ReleasedSince.Clear();
            s_Down.Clear();
            s_Up.Clear();
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        /// <summary>
        /// An axis that was never set reads as 0 here, unlike Unity, which throws an
        /// ArgumentException for an axis missing from the input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }
    }

    /// <summary>Set by StandIn.SetScreen (default 1920x1080).</summary>
    public static class Screen
    {
        internal static int s_Width = 1920, s_Height = 1080;
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
    }
}
