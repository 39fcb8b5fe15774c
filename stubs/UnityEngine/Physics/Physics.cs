// Stand-in for Unity's physics queries: Collider, BoxCollider (world-aligned boxes) and Physics.Raycast.

namespace UnityEngine
{
    public abstract class Collider : Component { }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        /// <summary>World-aligned box: the centre placed by the transform, the size scaled by its scale (rotation ignored).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(m_Size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(m_Center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2); // all but the Ignore Raycast layer

        /// <summary>Nearest BoxCollider of an active object on the mask's layers that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (!b.IntersectRay(ray, out float d) || d > maxDistance || (found && d >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
                found = true;
            }
            return found;
        }
    }
}
