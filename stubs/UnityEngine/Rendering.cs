// A plain stand-in for the Unity engine: meshes, renderers and the camera. It draws nothing.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }

        // The stand-in never copies a mesh, so the shared one is the same.
        public Mesh sharedMesh => mesh;
    }

    public class MeshRenderer : Component
    {
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first live camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in GameObject.scene)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera) return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// Perspective projection onto a 1180 × 840 pixel screen with a vertical field of view of 60°:
        /// x and y in pixels from the bottom-left, z the depth along the camera's forward.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = 420 / (float)Math.Tan(Math.PI / 6);
            return new Vector3(590 + focal * local.x / local.z, 420 + focal * local.y / local.z, local.z);
        }
    }
}
