// Stand-in for the engine's art and cameras (Sprite, Texture, Material, renderers, Camera, Gizmos, LayerMask): state only, nothing drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;

        internal Material Copy() => new Material
        {
            name = name + " (Instance)", mainTexture = mainTexture,
            mainTextureOffset = mainTextureOffset, mainTextureScale = mainTextureScale,
        };
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        private bool instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        /// <summary>Nothing is drawn, so the bounds are the point where the renderer stands.</summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>Reading gives this renderer its own copies of its materials, as the engine does.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) m_Materials = m_Materials.Select(m => m == null ? null : m.Copy()).ToArray();
                instanced = true;
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); instanced = false; }
        }

        public Material material
        {
            get => materials.FirstOrDefault();
            set => materials = new[] { value }.Concat(m_Materials.Skip(1)).ToArray();
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer { }

    /// <summary>A perspective camera looking along its forward axis over the whole screen.</summary>
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60;

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

        /// <summary>The first enabled camera on an active object (objects carry no tags here).</summary>
        public static Camera main => SceneManagement.SceneManager.AllActiveObjects()
            .SelectMany(go => go.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

        float HalfHeightAt(float depth) => depth * (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeightAt(v.z), w = h * Screen.width / Screen.height;
            return new Vector3((v.x / w + 1) * Screen.width / 2, (v.y / h + 1) * Screen.height / 2, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z), w = h * Screen.width / Screen.height;
            var v = new Vector3((position.x * 2 / Screen.width - 1) * w, (position.y * 2 / Screen.height - 1) * h, position.z);
            return transform.position + transform.rotation * v;
        }
    }

    /// <summary>Editor drawing aids: they draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public struct LayerMask
    {
        static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>The engine's built-in layers; -1 for any other name.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(builtInLayers, layerName);
    }
}
