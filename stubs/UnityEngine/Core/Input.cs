// Stand-in for Unity's Input: no device here; tests feed touches, the mouse and keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, H = 104, S = 115, W = 119, UpArrow = 273, DownArrow = 274, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        private static readonly List<Touch> Touches = new List<Touch>();
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        private static readonly bool[] Buttons = new bool[3];
        private static readonly bool[] ButtonsDown = new bool[3];
        private static readonly bool[] ButtonsUp = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool touchSupported
        {
            // Always true here; Unity reports whether the device supports touch.
            get { return true; }
        }

        /// <summary>
        /// Counts every touch fed in, even when multiTouchEnabled is false; Unity then reports at
        /// most one touch.
        /// </summary>
        public static int touchCount
        {
            get { return Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }

        public static Touch[] touches
        {
            get { return Touches.ToArray(); }
        }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }
        public static bool GetMouseButton(int button) { return Buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return ButtonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return ButtonsUp[button]; }

        /// <summary>Sets the touches seen this frame (tests only).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Touches.Clear();
            Touches.AddRange(touches);
        }

        /// <summary>Presses or releases a key for the coming frame (tests only).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && Held.Add(key))
                Down.Add(key);
            if (!pressed && Held.Remove(key))
                Up.Add(key);
        }

        /// <summary>Presses or releases a mouse button at a screen position (tests only).</summary>
        public static void SetMouseButton(int button, bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (Buttons[button] == pressed)
                return;
            Buttons[button] = pressed;
            (pressed ? ButtonsDown : ButtonsUp)[button] = true;
        }

        /// <summary>Clears the one-frame key and button edges; the player loop calls it after each frame.</summary>
        internal static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
            for (int i = 0; i < 3; i++)
                ButtonsDown[i] = ButtonsUp[i] = false;
        }

        internal static void ResetInput()
        {
            EndFrame();
            Touches.Clear();
            Held.Clear();
            for (int i = 0; i < 3; i++)
                Buttons[i] = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable defaults here; in Unity, width and height are read-only and give the real
        /// screen or window size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 440f;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
