// Stand-in for Unity's physics: colliders keep their shapes, and Physics.Raycast and
// Physics2D.OverlapPoint test them for real (rays against boxes, points in 2D boxes) on enabled
// colliders of active objects. Rigidbodies do not move.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public partial struct Ray
    {
        private Vector3 _origin;
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        public Vector3 direction
        {
            get { return _direction; }
            set { _direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return _origin + _direction * distance;
        }
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// Colliders other than boxes have zero-size bounds at their position in this stub. Unity
        /// gives each shape its real bounds.
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        /// <summary>
        /// Colliders other than boxes are never hit by a ray here, unlike in Unity, where spheres,
        /// capsules and meshes are tested too.
        /// </summary>
        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var matrix = transform.localToWorldMatrix;
                var result = new Bounds(matrix.MultiplyPoint3x4(center), Vector3.zero);
                var e = size * 0.5f;
                for (int i = 0; i < 8; i++)
                    result.Encapsulate(matrix.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return result;
            }
        }

        // Slab test in the collider's local space; a ray starting inside the box does not hit it.
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            var toLocal = transform.worldToLocalMatrix;
            var o = toLocal.MultiplyPoint3x4(ray.origin);
            var d = toLocal.MultiplyVector(ray.direction);
            var min = center - size * 0.5f;
            var max = center + size * 0.5f;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                        return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
                if (near > enter)
                {
                    enter = near;
                    axis = i;
                    sign = d[i] > 0f ? -1f : 1f;
                }
                exit = Mathf.Min(exit, far);
            }
            if (axis < 0 || enter > exit || enter < 0f || enter > maxDistance)
                return false;
            var localNormal = Vector3.zero;
            localNormal[axis] = sign;
            var normal = new Vector3(
                toLocal.m00 * localNormal.x + toLocal.m10 * localNormal.y + toLocal.m20 * localNormal.z,
                toLocal.m01 * localNormal.x + toLocal.m11 * localNormal.y + toLocal.m21 * localNormal.z,
                toLocal.m02 * localNormal.x + toLocal.m12 * localNormal.y + toLocal.m22 * localNormal.z);
            hitInfo = new RaycastHit { point = ray.GetPoint(enter), normal = normal.normalized, distance = enter, collider = this };
            return true;
        }
    }

    public partial class Rigidbody : Component
    {
        public float maxAngularVelocity { get; set; } = 7f;
        public Vector3 angularVelocity { get; set; }

        /// <summary>
        /// The torque is ignored, so angularVelocity keeps its value. In Unity the torque would
        /// spin the body.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out _, maxDistance, layerMask);
        }

        // Hits sorted nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var collider in Object.FindObjectsOfType<Collider>())
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Raycast(ray, out var hit, maxDistance))
                    hits.Add(hit);
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public partial class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        /// <summary>
        /// Collider2D types other than BoxCollider2D never contain a point in this stub, while
        /// Unity tests their real shapes.
        /// </summary>
        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                var matrix = transform.localToWorldMatrix;
                var result = new Bounds(matrix.MultiplyPoint3x4(offset), Vector3.zero);
                var e = size * 0.5f;
                for (int i = 0; i < 4; i++)
                    result.Encapsulate(matrix.MultiplyPoint3x4(offset + new Vector2((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y)));
                return result;
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            var local = transform.worldToLocalMatrix.MultiplyPoint3x4(new Vector3(point.x, point.y, transform.position.z));
            return Mathf.Abs(local.x - offset.x) <= size.x * 0.5f && Mathf.Abs(local.y - offset.y) <= size.y * 0.5f;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = Physics.DefaultRaycastLayers)
        {
            return OverlapPointAll(point, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = Physics.DefaultRaycastLayers)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)).ToArray();
        }
    }
}
