// Stand-in for the Unity engine's rendering types: Camera (orthographic, screen/world mapping),
// renderers, sprites, materials, meshes, textures and particle systems. Nothing is drawn; the
// types keep the values the game sets and reads. Art is blank. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main => Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.isEnabled);

        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        public float aspect => (float)pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * w, c.y + (p.y / pixelHeight * 2 - 1) * h, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / w + 1) / 2 * pixelWidth, ((p.y - c.y) / h + 1) / 2 * pixelHeight, p.z - c.z);
        }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which renders the camera's view.
        /// </summary>
        public void Render() { }
    }

    public struct SortingLayer
    {
        static readonly string[] names = { "Default", "behind drawing", "NPC", "car", "Artie", "Drawing" };
        public string name { get; private set; }
        public int id { get; private set; }
        public static SortingLayer[] layers => names.Select((n, i) => new SortingLayer { name = n, id = i }).ToArray();
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never gives null in this stub, unlike Unity, which returns null for a shader name it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored here, unlike Unity, which creates a depth buffer of that
        /// many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source)
        {
            shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0;
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST_offset"] = v;
        public void SetTextureScale(string n, Vector2 v) => props[n + "_ST_scale"] = v;
    }

    public static class Graphics
    {
        /// <summary>
        /// Both Blit forms do nothing in this stub, unlike Unity, which copies the source into the
        /// target texture.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public Texture2D texture;
        /// <summary>
        /// The pivot is ignored and bounds stay a unit box in this stub, unlike Unity, which places
        /// and sizes the sprite from rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Renderer : Component
    {
        [NonSerialized] bool on = true;
        public bool enabled { get => on; set => on = value; }
        public Material sharedMaterial;
        public Material material
        {
            get { if (sharedMaterial != null && !ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; } return sharedMaterial; }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        [NonSerialized] bool ownMaterial;
        /// <summary>
        /// Holds at most one material in this stub, unlike Unity, which keeps one per submesh.
        /// </summary>
        public Material[] materials { get => sharedMaterial == null ? new Material[0] : new[] { material }; set => material = value.FirstOrDefault(); }
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool isVisible => on && gameObject.activeInHierarchy;
        /// <summary>
        /// Built from the position and world scale in this stub, unlike Unity, which bounds the
        /// drawn geometry.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2, velocityScale;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds();
                Vector3 min = vertices.Aggregate(Vector3.Min), max = vertices.Aggregate(Vector3.Max);
                return new Bounds((min + max) / 2, max - min);
            }
        }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
        internal Mesh Copy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), triangles = (int[])triangles.Clone(),
            uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone(), colors32 = (Color32[])colors32.Clone() };
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool ownMesh;
        /// <summary>Reading it gives this object its own copy, as in the engine.</summary>
        public Mesh mesh
        {
            get { if (!ownMesh) { sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy(); ownMesh = true; } return sharedMesh; }
            set { sharedMesh = value; ownMesh = true; }
        }
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;
        readonly List<Vector3> points = new List<Vector3>();
        public void SetPosition(int i, Vector3 p) { while (points.Count <= i) points.Add(Vector3.zero); points[i] = p; }
        public void SetPositions(Vector3[] ps) { points.Clear(); points.AddRange(ps); positionCount = ps.Length; }
        public void SetVertexCount(int n) => positionCount = n;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1, startSpeed = 5, duration = 5;
        public bool loop = true;
        [NonSerialized] bool playing;
        [NonSerialized] float started;
        /// <summary>One that does not loop stops once its duration is over.</summary>
        public bool isPlaying => playing && (loop || Time.time - started < duration);

        IEnumerable<ParticleSystem> With(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play(bool withChildren = true) { foreach (var p in With(withChildren)) { p.playing = true; p.started = Time.time; } }
        public void Stop(bool withChildren = true) { foreach (var p in With(withChildren)) p.playing = false; }
    }
}
