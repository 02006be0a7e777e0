// Stand-in for the Unity engine's Input: the mouse fed by the host through Engine.MouseDown/MouseMove/
// MouseUp; edge flags last one Engine.Frame. Not rebuilt: no keys (the host sends none), no touches, no axes.

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, down, up;

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyUp(KeyCode key) => false;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];

        internal static void ClearEdges() { down = false; up = false; }
        internal static void Reset() { ClearEdges(); held = false; mouse = Vector3.zero; }
    }

    public struct Touch
    {
        public int fingerId { get; }
        public TouchPhase phase { get; }
        public Vector2 position { get; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
