// Stand-in for the Unity engine's Input: the mouse fed by the host through Engine.MouseDown/MouseMove/
// MouseUp; edge flags last one Engine.Frame. On Android and iPhone the same pointer is also one touch, finger 0,
// as a phone's player reports it. Not rebuilt: no keys (the host sends none), no multi-touch, no axes.

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, down, up, moved;

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyUp(KeyCode key) => false;

        public static int touchCount => touches.Length;

        static bool phone => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

        public static Touch[] touches
        {
            get
            {
                if (!phone || !(held || up)) return new Touch[0];
                TouchPhase phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : moved ? TouchPhase.Moved : TouchPhase.Stationary;
                return new[] { new Touch { fingerId = 0, phase = phase, position = mouse } };
            }
        }

        internal static void ClearEdges() { down = false; up = false; moved = false; }
        internal static void Reset() { ClearEdges(); held = false; mouse = Vector3.zero; }
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { Escape = 27 }
}
