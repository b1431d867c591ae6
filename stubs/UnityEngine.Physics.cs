// Stand-in for the Unity engine's colliders, overlap test and orthographic camera: axis-aligned
// boxes from each collider's position and scale, and a camera that views along +z.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>
        /// Unity's bounds also follow rotation, parent scale and the collider centre; this box
        /// ignores all three.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Size()); } }

        internal virtual Vector3 Size()
        {
            return Vector3.zero;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 Size()
        {
            Vector3 scale = transform.localScale;
            return new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Size()
        {
            Vector3 scale = transform.localScale;
            return Vector3.one * (2f * radius * System.Math.Max(scale.x, System.Math.Max(scale.y, scale.z)));
        }
    }

    public static class Physics
    {
        // True when an active collider on a layer in the mask overlaps the sphere.
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (GameObject go in GameObject.s_All.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
            {
                foreach (Collider collider in go.components.OfType<Collider>())
                {
                    // Each collider is tested by its bounding box, so a sphere acts as a cube;
                    // Unity tests true shapes.
                    Bounds bounds = collider.bounds;
                    Vector3 min = bounds.min, max = bounds.max;
                    var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                    if (Vector3.Dot(closest - position, closest - position) <= radius * radius)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public class Camera : Behaviour
    {
        internal const float NearClipPlane = 0.3f;
        internal const float FarClipPlane = 1000f;
        public float orthographicSize = 5f;

        internal float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Treated as orthographic with rotation ignored, where a Unity camera may be perspective
        /// or rotated.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x + HalfWidth) / (2f * HalfWidth), (position.y - eye.y + orthographicSize) / (2f * orthographicSize), position.z - eye.z);
        }
    }

    public static class GeometryUtility
    {
        // The six inward-facing planes of the camera's view box.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 eye = camera.transform.position;
            float w = camera.HalfWidth, h = camera.orthographicSize;
            return new[]
            {
                new Plane(new Vector3(1f, 0f, 0f), eye + new Vector3(-w, 0f, 0f)),
                new Plane(new Vector3(-1f, 0f, 0f), eye + new Vector3(w, 0f, 0f)),
                new Plane(new Vector3(0f, 1f, 0f), eye + new Vector3(0f, -h, 0f)),
                new Plane(new Vector3(0f, -1f, 0f), eye + new Vector3(0f, h, 0f)),
                new Plane(new Vector3(0f, 0f, 1f), eye + new Vector3(0f, 0f, Camera.NearClipPlane)),
                new Plane(new Vector3(0f, 0f, -1f), eye + new Vector3(0f, 0f, Camera.FarClipPlane)),
            };
        }

        // True unless the box lies wholly outside one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 min = bounds.min, max = bounds.max;
            return planes.All(p => Vector3.Dot(p.normal, new Vector3(p.normal.x >= 0f ? max.x : min.x, p.normal.y >= 0f ? max.y : min.y, p.normal.z >= 0f ? max.z : min.z)) + p.distance >= 0f);
        }
    }
}
