// Stand-in for Unity's physics queries: Collider, BoxCollider (world-aligned boxes) and Physics.Raycast/Linecast.

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        /// <summary>World-aligned box: the centre placed by the transform, the size scaled by its scale (rotation ignored).</summary>
        public override Bounds bounds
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
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        /// <summary>Nearest enabled BoxCollider of an active object on the mask's layers that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (!b.IntersectRay(ray, out float d) || d > maxDistance || (found && d >= hitInfo.distance)) continue;
                Vector3 p = ray.GetPoint(d);
                hitInfo = new RaycastHit { point = p, distance = d, collider = c, normal = FaceNormal(b, p, ray.direction) };
                found = true;
            }
            return found;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);

        static Vector3 FaceNormal(Bounds b, Vector3 p, Vector3 dir)
        {
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                var n = Vector3.zero;
                if (Mathf.Abs(p[i] - lo[i]) < 1e-4f) { n[i] = -1; return n; }
                if (Mathf.Abs(p[i] - hi[i]) < 1e-4f) { n[i] = 1; return n; }
            }
            return -dir;
        }
    }
}
