// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase: a key or mouse button is pressed only
// when the one who presses (a test) sets it with Press; the mouse stays at the screen's corner and nothing is touched.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Input
    {
        // Each press by its key: the first frame it is held and the frame it is released on.
        private static readonly Dictionary<KeyCode, (int Down, int Up)> s_Presses = new Dictionary<KeyCode, (int, int)>();

        /// <summary>
        /// Presses the key (or mouse button: KeyCode.Mouse0, Mouse1) on the next frame and holds it for
        /// <paramref name="frames"/> frames: down on the first, held on each, up on the frame after the last.
        /// </summary>
        public static void Press(KeyCode key, int frames = 1)
        {
            s_Presses[key] = (Time.frameCount + 1, Time.frameCount + 1 + frames);
        }

        internal static void ResetCache()
        {
            s_Presses.Clear();
        }

        private static bool On(KeyCode key, Func<(int Down, int Up), bool> when)
        {
            return s_Presses.TryGetValue(key, out var press) && when(press);
        }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }

        public static int touchCount { get { return 0; } }

        public static float GetAxis(string axisName) { return 0f; }

        public static bool GetKey(KeyCode key) { return On(key, p => p.Down <= Time.frameCount && Time.frameCount < p.Up); }

        public static bool GetKeyDown(KeyCode key) { return On(key, p => p.Down == Time.frameCount); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonUp(int button) { return On(KeyCode.Mouse0 + button, p => p.Up == Time.frameCount); }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }

    public enum KeyCode
    {
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Plus = 43,
        Minus = 45,
        A = 97,
        D = 100,
        H = 104,
        S = 115,
        W = 119,
        KeypadMinus = 269,
        KeypadPlus = 270,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        PageUp = 280,
        PageDown = 281,
        LeftShift = 304,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324
    }

    public enum TouchPhase
    {
        Began = 0
    }

    public partial struct Touch
    {
        private Vector2 m_Position;
        private TouchPhase m_Phase;

        public Vector2 position { get { return m_Position; } }

        public TouchPhase phase { get { return m_Phase; } }
    }
}
