// Stand-in for Unity's rendering types (Camera, Renderer, Material, Shader, textures, Sprite, Light,
// LineRenderer). They hold the state the scripts set and read; nothing is drawn. Not Unity.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        /// <summary>A ray from the camera through a screen point (a plain pinhole camera).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            var dir = new Vector3((position.x / Screen.width * 2f - 1f) * t * aspect, (position.y / Screen.height * 2f - 1f) * t, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader carrying the given name, whereas Unity returns null when no
        /// shader by that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
        }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        Material[] m_materials = { new Material(Shader.Find("Default-Material")) };
        [NonSerialized] bool m_instanced;
        public bool enabled { get; set; } = true;
        /// <summary>The renderer's own copy of its first material (made on first use, as Unity does).</summary>
        public Material material
        {
            get { Instance(); return m_materials.Length > 0 ? m_materials[0] : null; }
            set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; m_instanced = false; }
        }
        public Material[] materials { get { Instance(); return (Material[])m_materials.Clone(); } set { m_materials = (Material[])value.Clone(); m_instanced = false; } }
        void Instance()
        {
            if (m_instanced) return;
            for (int i = 0; i < m_materials.Length; i++)
                if (m_materials[i] is Material m && Alive(m)) m_materials[i] = new Material(m) { name = m.name + " (Instance)" };
            m_instanced = true;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = { Vector3.zero, Vector3.forward };
        public int positionCount { get => m_positions.Length; set => Array.Resize(ref m_positions, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, m_positions, Math.Min(positions.Length, m_positions.Length));
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_positions.Length);
            Array.Copy(m_positions, positions, n);
            return n;
        }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public enum FilterMode { Point, Bilinear }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color32[] m_pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color32[width * height]; }
        public void SetPixels32(Color32[] colors) => Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));
        public Color32[] GetPixels32() => (Color32[])m_pixels.Clone();
        /// <summary>
        /// Empty in this stub, because nothing is drawn; in Unity this uploads the changed pixels
        /// to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public enum SpriteMeshType { FullRect, Tight }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Keeps only the texture and ignores the rect, pivot, pixelsPerUnit, extrude and meshType
        /// arguments, which Unity uses to build the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight) =>
            new Sprite { texture = texture };
    }

    public struct Matrix4x4
    {
        public float m00, m11, m22, m33;
        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
    }

    /// <summary>Held by scripts as a setting; not evaluated by them.</summary>
    [Serializable]
    public class AnimationCurve { }
}
