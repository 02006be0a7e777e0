// Stand-in for the Unity engine's Camera: orthographic math between screen, viewport and world on the stand-in
// Screen (world.x = cam.x + (sx - W/2) * 2 * size / H, same for y; z = cam.z + sz). Not rebuilt: no rendering.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera cam && cam.isActiveAndEnabled) return cam;
                return null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (w.y - c.y) / UnitsPerPixel + pixelHeight / 2f, w.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z));
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 s = WorldToScreenPoint(w);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }
    }
}
