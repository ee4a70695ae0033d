// Stand-in for the Unity engine: Camera (main, screen/world mapping; render settings kept, nothing drawn) and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Maps screen and world points from the camera's position alone, with a fixed 60-degree view
    /// angle; Camera.main falls back to any enabled camera, where Unity gives null when none is
    /// tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public RenderTexture targetTexture { get; set; }

        private const float FieldOfView = 60f;

        // The enabled camera on an active object tagged "MainCamera", else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Engine.s_Cameras)
                {
                    if (!c.m_Enabled || c.m_Destroyed || !c.m_GameObject.IsLive) continue;
                    if (c.m_GameObject.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        /// <summary>
        /// Draws nothing, unlike Unity.
        /// </summary>
        public void Render() { }

        private float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        private float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        // Half the view height at distance z in front of the camera (rotation ignored).
        private float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : z * (float)Math.Tan(FieldOfView * Math.PI / 360.0);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = m_GameObject.m_Transform.position;
            float h = HalfHeight(position.z), w = h * PixelWidth / PixelHeight;
            return new Vector3(cam.x + (position.x / PixelWidth * 2f - 1f) * w,
                               cam.y + (position.y / PixelHeight * 2f - 1f) * h,
                               cam.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 cam = m_GameObject.m_Transform.position;
            float z = position.z - cam.z;
            float h = HalfHeight(z), w = h * PixelWidth / PixelHeight;
            if (h == 0f) return new Vector3(0.5f, 0.5f, z);
            return new Vector3((position.x - cam.x) / (2f * w) + 0.5f, (position.y - cam.y) / (2f * h) + 0.5f, z);
        }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        // Built-in names keep Unity's numbers; other names get the next free user layer (8..31), fixed per name.
        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            if (s_Layers.TryGetValue(layerName, out int layer)) return layer;
            // Unity gives -1 for a name that is not a defined layer; this stub assigns one
            // instead.
            int next = 8 + s_Layers.Count - 5;
            if (next > 31) return -1;
            s_Layers[layerName] = next;
            return next;
        }
    }
}
