// A plain stand-in for the Unity engine: box colliders and the segment tests against them.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        // Added to an object whose MeshFilter holds a mesh, the box fits that mesh's bounds.
        void Awake()
        {
            Vector3[] vertices = GetComponent<MeshFilter>()?.mesh?.vertices;
            if (vertices == null || vertices.Length == 0) return;
            Vector3 min = vertices[0], max = vertices[0];
            foreach (Vector3 v in vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            center = (min + max) / 2;
            size = max - min;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction / direction.magnitude;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // How far a segment must run inside a box to hit it: one that only touches a box at its start
        // and leaves it at once does not.
        const double Touch = 1e-4;

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude);
        }

        /// <summary>
        /// Tests the ray against the BoxCollider of every live object that is active in its hierarchy;
        /// the nearest hit wins.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (GameObject gameObject in GameObject.scene)
            {
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                if (box && gameObject.activeInHierarchy && Hit(box, ray, maxDistance, out double distance)
                    && (!hitInfo.collider || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = box, distance = (float)distance, point = ray.origin + ray.direction * (float)distance };
                }
            }
            return hitInfo.collider;
        }

        // The segment, taken into the box's own space, clipped against the box's three slabs.
        static bool Hit(BoxCollider box, Ray ray, float maxDistance, out double distance)
        {
            Vector3 a = box.transform.InverseTransformPoint(ray.origin) - box.center;
            Vector3 b = box.transform.InverseTransformPoint(ray.origin + ray.direction * maxDistance) - box.center;
            float[] from = { a.x, a.y, a.z }, to = { b.x, b.y, b.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
            double enter = 0, exit = 1;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                double delta = to[i] - from[i];
                if (delta == 0)
                {
                    if (Math.Abs(from[i]) > half[i]) return false;
                    continue;
                }
                double t1 = (-half[i] - from[i]) / delta, t2 = (half[i] - from[i]) / delta;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            distance = enter * maxDistance;
            return enter <= exit && exit * maxDistance > Touch;
        }
    }
}
