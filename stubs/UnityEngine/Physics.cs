// Stand-in for Unity's Physics queries: rays (and sphere casts) tested against the world-space bounds of enabled colliders.
namespace UnityEngine
{
    public sealed class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Cast(ray, 0f, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Cast(new Ray(origin, direction), 0f, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo)
        {
            return Cast(new Ray(origin, direction), radius, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
        }

        private static bool Cast(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            // Each bounding box is grown by the radius on every side to stand in for the sphere.
            // The point set below is then the sphere centre at the hit, not Unity's contact point
            // on the collider, and the normal is never set.
            Vector3 grow = new Vector3(radius * 2f, radius * 2f, radius * 2f);
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (go.m_destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component component in go.m_components)
                {
                    Collider collider = component as Collider;
                    if (collider == null || !collider.enabled)
                    {
                        continue;
                    }
                    Bounds bounds = collider.bounds;
                    bounds.size = bounds.size + grow;
                    float distance;
                    if (bounds.IntersectRay(ray, out distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                    {
                        found = true;
                        hitInfo.collider = collider;
                        hitInfo.distance = distance;
                        hitInfo.point = ray.GetPoint(distance);
                    }
                }
            }
            return found;
        }
    }
}
