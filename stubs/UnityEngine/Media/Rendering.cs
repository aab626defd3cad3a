// Stand-in for the Unity engine: rendering value holders (renderers, sprites, textures, materials, camera, particles).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Reads the size from a PNG header; the pixels are not kept.
        public bool LoadImage(byte[] data)
        {
            // Only data whose second to fourth bytes spell PNG is accepted here, and only the
            // width and height are read from its header. Unity's LoadImage also accepts JPG data
            // and replaces the texture's pixels.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        // A blank sprite (art not shipped) is 100x100 pixels at 100 pixels per unit: one world unit, pivot centred.
        internal Sprite() { rect = new Rect(0, 0, 100, 100); pivot = new Vector2(50, 50); pixelsPerUnit = 100; }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds
        {
            get
            {
                var size = rect.size / pixelsPerUnit;
                var center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        internal Material() { }
        public Material(Material source) { name = source.name; }
    }

    public sealed class Font : Object { }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] int m_SortingOrder;
        [SerializeField] Material m_Material;
        [NonSerialized] bool instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Like Unity, the first read gives the renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced && m_Material != null) { m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" }; instanced = true; }
                return m_Material;
            }
            set { m_Material = value; instanced = true; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }

        public override Bounds bounds
        {
            get
            {
                if (m_Sprite == null) return base.bounds;
                var b = m_Sprite.bounds;
                var s = transform.lossyScale;
                var scale = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                var c = b.center;
                if (m_FlipX) c.x = -c.x;
                return new Bounds(transform.position + Vector3.Scale(c, s), Vector3.Scale(b.size, scale));
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] float m_Time = 5f;
        public float time { get { return m_Time; } set { m_Time = value; } }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Play does nothing in this stub, while Unity's ParticleSystem.Play starts emitting
        /// particles.
        /// </summary>
        public void Play() { }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        const float pixelWidth = 1920, pixelHeight = 1080; // the stand-in screen

        // The enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    // Unity's Camera.main is null when no enabled camera is tagged MainCamera.
                    // This stub falls back to the first enabled camera it finds.
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // Orthographic mapping: the screen height spans 2 * orthographicSize world units around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Camera rotation and perspective projection are ignored here. Unity maps through the
            // camera's own projection and orientation.
            float unitsPerPixel = 2f * m_OrthographicSize / pixelHeight;
            var p = transform.position;
            return new Vector3(p.x + (position.x - pixelWidth * 0.5f) * unitsPerPixel,
                               p.y + (position.y - pixelHeight * 0.5f) * unitsPerPixel, p.z + position.z);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// The Gizmos draw calls have empty bodies in this stub, so nothing is drawn, unlike in
        /// Unity's editor.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        /// <summary>
        /// This stub always returns false, so no button is ever reported as clicked. Unity returns
        /// true on the frame the button is clicked.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    // Clipboard bridge of IMGUI: Copy keeps the text in the stand-in clipboard.
    public class TextEditor
    {
        internal static string clipboard = "";
        public string text = "";
        public void OnFocus() { }
        public void Copy() { clipboard = text; }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] int m_SortingOrder;
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}
