// Stand-in for Unity's 3D scene types that the game's scripts name: rays and planes (real math),
// physics raycasts (they hit box colliders, as boxes along the world axes), colliders, sorting
// layers and text meshes, which keep what is set.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
            set { m_Direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }
    }

    public struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }

        public Vector3 normal
        {
            get { return m_Normal; }
        }

        public float distance
        {
            get { return m_Distance; }
        }

        /// <summary>
        /// Where the ray meets the plane: true with the distance along the ray when it meets it in
        /// front of its origin; false (distance 0 when parallel) otherwise.
        /// </summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, m_Normal);
            float toPlane = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Abs(along) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = toPlane / along;
            return enter > 0f;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }

        public Vector3 point { get; set; }

        public float distance { get; set; }
    }

    /// <summary>
    /// A box collider: a box of that size around its object's position plus center, scaled as its
    /// object, along the world axes.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active box collider on a layer of the mask that the ray meets within the
        /// distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float distance;
                if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0 && Meets(ray, box, out distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(distance), distance = distance };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Meets(Ray ray, BoxCollider box, out float distance)
        {
            Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
            Vector3 middle = box.transform.position + box.center;
            float near = 0f, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis], direction = ray.direction[axis];
                float min = middle[axis] - Mathf.Abs(half[axis]), max = middle[axis] + Mathf.Abs(half[axis]);
                if (Mathf.Abs(direction) < 1e-6f)
                {
                    if (origin < min || origin > max)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    /// <summary>
    /// The project's sorting layers: each name gets an id the first time it is asked for; id 0 is
    /// "Default".
    /// </summary>
    public static class SortingLayer
    {
        static readonly List<string> s_Names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int index = s_Names.IndexOf(name);
            if (index < 0)
            {
                s_Names.Add(name);
                index = s_Names.Count - 1;
            }
            return index;
        }

        public static string IDToName(int id)
        {
            return id >= 0 && id < s_Names.Count ? s_Names[id] : string.Empty;
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}
