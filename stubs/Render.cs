// Stand-ins for the engine's rendering, sound, particle, animation and immediate GUI parts
// (UnityEngine): nothing is drawn or heard; each keeps what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A plain perspective projection onto the Screen size, with a 60 degree field of view.
    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float x = Vector3.Dot(d, transform.right), y = Vector3.Dot(d, transform.up), z = Vector3.Dot(d, transform.forward);
            float k = Math.Abs(z) < 1e-6f ? 0f : Screen.height * 0.5f / (float)Math.Tan(30f * Mathf.Deg2Rad) / z;
            return new Vector3(Screen.width * 0.5f + x * k, Screen.height * 0.5f + y * k, z);
        }
    }

    // Reading material gives it its own copy of a shared one, as the engine does.
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] internal Material mat;
        bool own;
        public Material material
        {
            get { if (!own) { mat = mat == null ? new Material() : new Material(mat); own = true; } return mat; }
            set { mat = value; own = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        Vector3[] points = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1f, endWidth = 1f;
        public void SetVertexCount(int count) => Array.Resize(ref points, Math.Max(0, count));
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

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

    // Vertices read and written as copies.
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public int vertexCount => verts.Length;
    }

    // Reading mesh gives the filter its own copy of a shared one.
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

    public class Sprite : Object { }

    // Plays from the start (play on awake).
    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        bool playing = true;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    // States made on first use; Play stops the others of its layer.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState(); return s; }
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

    public class AnimationState
    {
        public int layer;
        public float speed = 1f, normalizedTime, weight;
        public bool enabled;
    }

    // Every clip started is listed in Played for the host.
    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> Played = new List<AudioClip>();
        static AudioSource() { EngineHost.OnReset += () => Played.Clear(); }
        public AudioClip clip;
        public void Play() { PlayClipAtPoint(clip, default); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { if (clip != null) Played.Add(clip); }
    }

    public class AudioClip : Object { }

    // Labels keeps the texts drawn this frame, for the host.
    public class GUI
    {
        public static readonly List<string> Labels = new List<string>();
        static GUI() { EngineHost.OnReset += () => Labels.Clear(); }
        internal static void BeginFrame() => Labels.Clear();
        public static void Label(Rect position, string text) => Labels.Add(text);
    }
}
