// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase: nothing is pressed or touched.
using System;

namespace UnityEngine
{
    public partial class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }

        public static int touchCount { get { return 0; } }

        public static float GetAxis(string axisName) { return 0f; }

        public static bool GetKey(KeyCode key) { return false; }

        public static bool GetKeyDown(KeyCode key) { return false; }

        public static bool GetMouseButton(int button) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }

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
        LeftControl = 306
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
