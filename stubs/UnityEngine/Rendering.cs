// Stand-in for Unity's rendering types that the NGUI stand-in and its callers name: cameras,
// textures and 32-bit colours. Nothing is drawn: each keeps what is set; a camera maps points
// between the world and its view as Unity's does.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public float aspect
        {
            get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
        }

        /// <summary>
        /// The ray through a point of the view (0..1 on each axis) from the camera: along the
        /// camera's forward from the point's place on the view plane when orthographic, else from
        /// the camera through the point.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            float nx = 2f * position.x - 1f;
            float ny = 2f * position.y - 1f;
            Transform t = transform;
            if (orthographic)
            {
                Vector3 origin = t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize);
                return new Ray(origin, t.forward);
            }
            float tanY = (float)System.Math.Tan(0.5f * fieldOfView * Mathf.Deg2Rad);
            Vector3 direction = t.forward + t.right * (nx * tanY * aspect) + t.up * (ny * tanY);
            return new Ray(t.position, direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Mathf.Max(1, Screen.width), position.y / Mathf.Max(1, Screen.height), position.z));
        }

        /// <summary>
        /// The point's place in the view (0..1 on each axis) and its depth along the camera's
        /// forward.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 offset = position - t.position;
            float x = Vector3.Dot(offset, t.right);
            float y = Vector3.Dot(offset, t.up);
            float z = Vector3.Dot(offset, t.forward);
            if (orthographic)
            {
                return new Vector3(0.5f + 0.5f * x / (orthographicSize * aspect), 0.5f + 0.5f * y / orthographicSize, z);
            }
            float tanY = (float)System.Math.Tan(0.5f * fieldOfView * Mathf.Deg2Rad);
            float depth = Mathf.Abs(z) < 1e-6f ? 1e-6f : z;
            return new Vector3(0.5f + 0.5f * x / (depth * tanY * aspect), 0.5f + 0.5f * y / (depth * tanY), z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// <summary>
        /// The world point seen at the screen point, position.z in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = 2f * position.x / Mathf.Max(1, Screen.width) - 1f;
            float ny = 2f * position.y / Mathf.Max(1, Screen.height) - 1f;
            float halfHeight = orthographic ? orthographicSize : position.z * (float)System.Math.Tan(0.5f * fieldOfView * Mathf.Deg2Rad);
            Transform t = transform;
            return t.position + t.forward * position.z + t.right * (nx * halfHeight * aspect) + t.up * (ny * halfHeight);
        }
    }

    public class Texture : Object
    {
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }
}
