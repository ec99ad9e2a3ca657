// Stand-in for Unity's UnityEngine.Camera: an orthographic camera that renders nothing.
namespace UnityEngine
{
    public sealed partial class Camera : Behaviour
    {
        private float m_OrthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.FindObjectsOfType(typeof(Camera)))
                {
                    var cam = (Camera)c;
                    if (cam.enabled && cam.gameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public Rect pixelRect
        {
            // Always the whole screen here; Unity scales it by the camera's viewport rect.
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }

        private float UnitsPerPixel
        {
            get { return 2f * m_OrthographicSize / Screen.height; }
        }

        // Orthographic mapping: the screen centre is the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation and viewport rect are ignored here; Unity applies both.
            var c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - c.x) / k + Screen.width / 2f, (position.y - c.y) / k + Screen.height / 2f, position.z - c.z);
        }

        public void Render() { }
    }
}
