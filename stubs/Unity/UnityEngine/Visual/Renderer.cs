// Stand-in for the Unity engine: renderers, meshes and particle systems (values kept, nothing drawn).
namespace UnityEngine
{
    public enum CameraClearFlags { Depth = 3 }

    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        private bool instanced;

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
                instanced = false;
            }
        }

        // As in Unity, reading material(s) gives this renderer its own copies, made once.
        public Material material
        {
            get { return materials[0]; }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    if (shared.Length == 0) shared = new Material[1];
                    for (int i = 0; i < shared.Length; i++)
                        shared[i] = shared[i] != null ? new Material(shared[i]) : new Material((Shader)null);
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; }
        public float velocityScale { get; set; }
    }

    // As in Unity, a particle system always comes with its renderer.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public float startSize { get; set; } = 1f;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        /// <summary>
        /// Both recalculations do nothing here; Unity computes normals and bounds from the vertices
        /// and triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// A plain property here; Unity's mesh getter gives the filter its own copy of a shared
        /// mesh on the first read.
        /// </summary>
        public Mesh mesh { get; set; }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0 }
}
