// Stand-ins for the engine's rendering, sound, particle, animation and immediate GUI parts
// (UnityEngine): nothing is drawn or heard; each keeps what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Stand-in for Camera: a plain perspective projection onto the Screen size.
    public class Camera : Behaviour
    {
        [SerializeField] internal float fov = 60f; // field of view
        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float x = Vector3.Dot(d, transform.right), y = Vector3.Dot(d, transform.up), z = Vector3.Dot(d, transform.forward);
            float k = Math.Abs(z) < 1e-6f ? 0f : Screen.height * 0.5f / (float)Math.Tan(fov * 0.5f * Mathf.Deg2Rad) / z;
            return new Vector3(Screen.width * 0.5f + x * k, Screen.height * 0.5f + y * k, z);
        }
    }

    // Stand-in for Renderer: reading material gives it its own copy of a shared one, as the engine does.
    public class Renderer : Component
    {
        [SerializeField] internal bool on = true;
        [SerializeField] internal Material mat;
        bool own;
        public bool enabled { get => on; set => on = value; }
        public Material material
        {
            get { if (!own) { mat = mat == null ? new Material() : new Material(mat); own = true; } return mat; }
            set { mat = value; own = true; }
        }
    }

    // Stand-in for MeshRenderer.
    public class MeshRenderer : Renderer { }

    // Stand-in for LineRenderer: keeps points, colours and widths.
    public class LineRenderer : Renderer
    {
        [SerializeField] internal bool world = true;
        Vector3[] points = new Vector3[2];
        public bool useWorldSpace { get => world; set => world = value; }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void SetVertexCount(int count) => Array.Resize(ref points, Math.Max(0, count));
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    // Stand-in for Material: colour and texture offsets.
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color { get; set; } = Color.white;
        public Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
    }

    // Stand-in for Mesh: vertices read and written as copies.
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        public int vertexCount => verts.Length;
    }

    // Stand-in for MeshFilter: reading mesh gives the filter its own copy of a shared one.
    public class MeshFilter : Component
    {
        [SerializeField] internal Mesh shared;
        bool own;
        public Mesh mesh
        {
            get
            {
                if (!own) { var m = new Mesh(); if (shared != null) { m.name = shared.name; m.vertices = shared.vertices; } shared = m; own = true; }
                return shared;
            }
            set { shared = value; own = true; }
        }
    }

    // Stand-in for Sprite (only referenced).
    public class Sprite : Object { }

    // Stand-in for ParticleSystem: plays from the start (play on awake), Play/Stop, start size.
    public class ParticleSystem : Component
    {
        [SerializeField] internal float size = 1f;
        bool playing = true;
        public float startSize { get => size; set => size = value; }
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    // Stand-in for Animation: states made on first use; Play stops the others of its layer.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name }; return s; }
        }
        public bool Play(string animation)
        {
            var s = this[animation];
            foreach (var o in states.Values) if (o != s && o.layer == s.layer) o.enabled = false;
            s.enabled = true; s.weight = 1f;
            return true;
        }
        // Reaches the target weight at once.
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            var s = this[animation];
            s.enabled = true; s.weight = targetWeight;
        }
    }

    // Stand-in for AnimationState.
    public class AnimationState
    {
        public string name { get; internal set; }
        public int layer { get; set; }
        public float speed { get; set; } = 1f;
        public float normalizedTime { get; set; }
        public float weight { get; set; }
        public bool enabled { get; set; }
    }

    // Stand-in for AudioSource: nothing is heard; every clip started is listed in Played for the host.
    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> Played = new List<AudioClip>();
        static AudioSource() { EngineHost.OnReset += () => Played.Clear(); }
        [SerializeField] internal AudioClip c;
        public AudioClip clip { get => c; set => c = value; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = c != null; if (c != null) Played.Add(c); }
        public void Stop() => isPlaying = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { if (clip != null) Played.Add(clip); }
    }

    // Stand-in for AudioClip (only its name matters).
    public class AudioClip : Object { }

    // Stand-in for GUI: Label keeps the texts drawn this frame in Labels (for the host).
    public class GUI
    {
        public static readonly List<string> Labels = new List<string>();
        static GUI() { EngineHost.OnReset += () => Labels.Clear(); }
        internal static void BeginFrame() => Labels.Clear();
        public static void Label(Rect position, string text) => Labels.Add(text);
    }
}
