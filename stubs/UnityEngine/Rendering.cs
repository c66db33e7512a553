// Stand-in for the Unity engine's rendering types: Camera (orthographic, screen/world mapping),
// renderers, sprites, materials, meshes, textures and particle systems. Nothing is drawn; the
// types keep the values the game sets and reads. Art is blank. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public float nearClipPlane = 0.3f, farClipPlane = 1000;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main => Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.isEnabled);
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>();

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
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z));
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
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
        public void SetColor(string n, Color v) { props[n] = v; if (n == "_Color") color = v; }
        public Color GetColor(string n) => props.TryGetValue(n, out var v) ? (Color)v : color;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST_offset"] = v;
        public void SetTextureScale(string n, Vector2 v) => props[n + "_ST_scale"] = v;
        public Vector2 GetTextureOffset(string n) => props.TryGetValue(n + "_ST_offset", out var v) ? (Vector2)v : Vector2.zero;
        public Vector2 GetTextureScale(string n) => props.TryGetValue(n + "_ST_scale", out var v) ? (Vector2)v : Vector2.one;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public Texture2D texture;
        public float pixelsPerUnit = 100;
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
        public Material[] materials { get => sharedMaterial == null ? new Material[0] : new[] { material }; set => material = value.FirstOrDefault(); }
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public int sortingLayerID;
        public bool isVisible => on && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer
    {
        public float maxParticleSize = 0.5f, minParticleSize, lengthScale = 2, velocityScale;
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
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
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
        public float startWidth = 1, endWidth = 1, widthMultiplier = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        readonly List<Vector3> points = new List<Vector3>();
        public void SetPosition(int i, Vector3 p) { while (points.Count <= i) points.Add(Vector3.zero); points[i] = p; }
        public Vector3 GetPosition(int i) => i < points.Count ? points[i] : Vector3.zero;
        public void SetPositions(Vector3[] ps) { points.Clear(); points.AddRange(ps); positionCount = ps.Length; }
        public void SetVertexCount(int n) => positionCount = n;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float startSize { get => ps.startSize; set => ps.startSize = value; }
            public float startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
            public Color startColor { get => ps.startColor; set => ps.startColor = value; }
            public float startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public float simulationSpeed { get => ps.playbackSpeed; set => ps.playbackSpeed = value; }
        }
        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get => ps.enableEmission; set => ps.enableEmission = value; }
        }
        public float startSize = 1, startSpeed = 5, startLifetime = 5, duration = 5, playbackSpeed = 1;
        public Color startColor = Color.white;
        public bool loop = true, enableEmission = true, playOnAwake = true;
        [NonSerialized] bool playing, paused;
        [NonSerialized] int count;
        public MainModule main => new MainModule { ps = this };
        public EmissionModule emission => new EmissionModule { ps = this };
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing;
        public int particleCount => count;
        public float time;

        IEnumerable<ParticleSystem> With(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play(bool withChildren = true) { foreach (var p in With(withChildren)) { p.playing = true; p.paused = false; } }
        public void Stop(bool withChildren = true) { foreach (var p in With(withChildren)) { p.playing = false; p.paused = false; } }
        public void Pause(bool withChildren = true) { foreach (var p in With(withChildren)) p.paused = true; }
        public void Clear(bool withChildren = true) { foreach (var p in With(withChildren)) p.count = 0; }
        public void Emit(int n) => count += n;
        public void Simulate(float t) { time += t; }
    }
}
