// Stand-in for Unity's Plane: dot(normal, p) + distance = 0.
namespace UnityEngine
{
    public partial struct Plane
    {
        /// <summary>
        /// Lacks Unity's Raycast and GetDistanceToPoint.
        /// </summary>
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public Vector3 normal { get; set; }

        public float distance { get; set; }
    }
}
