// Stand-in for TouchScript's ProjectionParams: maps screen points onto world planes. The base
// one projects straight along z (screen x/y kept); a camera layer's one casts the camera's ray.
using UnityEngine;

namespace TouchScript.Layers
{
    public class ProjectionParams
    {
        public virtual Vector3 ProjectTo(Vector2 screenPosition, Plane projectionPlane)
        {
            return Intersect(new Vector3(screenPosition.x, screenPosition.y, 0f), Vector3.forward, projectionPlane);
        }

        // Point of the line through origin along direction that lies on the plane; origin when parallel.
        protected static Vector3 Intersect(Vector3 origin, Vector3 direction, Plane plane)
        {
            float along = Vector3.Dot(plane.normal, direction);
            if (Mathf.Approximately(along, 0f))
                return origin;
            return origin + direction * (-(Vector3.Dot(plane.normal, origin) + plane.distance) / along);
        }
    }

    public class CameraProjectionParams : ProjectionParams
    {
        private readonly Camera _camera;

        public CameraProjectionParams(Camera camera)
        {
            _camera = camera;
        }

        public override Vector3 ProjectTo(Vector2 screenPosition, Plane projectionPlane)
        {
            var ray = _camera.ScreenPointToRay(screenPosition);
            return Intersect(ray.origin, ray.direction, projectionPlane);
        }
    }
}
