// Stand-in for the Unity engine's core (UnityEngine): objects, game objects, components, behaviours,
// coroutines and Instantiate's copy, written from what the game's scripts call. Messages, frames and
// scenes are run by EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
        public override int GetHashCode() { return id; }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool x = Alive(a), y = Alive(b);
            return x && y ? ReferenceEquals(a, b) : x == y;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        // Destroy takes effect at the end of the frame.
        public static void Destroy(Object obj) { if (Alive(obj)) EngineHost.pendingDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Active objects only.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in EngineHost.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.comps)
                        if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public static Object Instantiate(Object original) { return Clone(original, false, default, default); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        // New components (initialisers run), then serialized fields copied, references into the tree remapped.
        static Object Clone(Object original, bool posed, Vector3 position, Quaternion rotation)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) Serializer.CopyFields(c, pair.Value, map, 0);
            var t = copy.transform;
            t.localPosition = posed ? position : src.transform.position;
            t.localRotation = posed ? rotation : src.transform.rotation;
            EngineHost.Sync(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.live = false;
            go.activeFlag = src.activeFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            var st = src.transform;
            var t = st is RectTransform ? go.UseRect() : go.transform;
            map[st] = t;
            t.CopyPose(st);
            if (parent != null) t.Attach(parent);
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[c] = n;
            }
            foreach (var child in st.children) CloneTree(child.gameObject, t, map);
            return go;
        }
    }

    // The engine serializer's rules; stand-in components also copy their auto-property fields.
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (cache.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (var x = type; x != null && x != typeof(object) && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
                foreach (var f in x.GetFields(All))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType) &&
                        (f.IsPublic || f.IsDefined(typeof(SerializeField), false) ||
                         x.Assembly == typeof(Object).Assembly && f.IsDefined(typeof(CompilerGeneratedAttribute), false)))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            var e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (e != null) return !e.IsArray && !IsList(e) && Serializable(e);
            return t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.IsDefined(typeof(SerializableAttribute), false) &&
                   !(t.Namespace ?? "").StartsWith("System");
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object mapped;
            if (v is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 10) return null;
            if (v is UnityEventBase ev)
            {
                var n = (UnityEventBase)Activator.CreateInstance(t, true);
                foreach (var d in ev.calls)
                    n.calls.Add(d.Target is Object to && map.TryGetValue(to, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d);
                return n;
            }
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in l) n.Add(Copy(x, map, depth + 1));
                return n;
            }
            var r = t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, r, map, depth + 1);
            return r;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true, asset, keep, live;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            comps.Add(new Transform { go = this });
            EngineHost.objects.Add(this);
            live = EngineHost.hold == 0;
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return !destroyed && ActiveChain && !IsAsset; } }
        internal bool ActiveChain { get { var p = transform.parentT; return activeFlag && (p == null || p.go.ActiveChain); } }
        internal bool IsAsset { get { var p = transform.parentT; return asset || p != null && p.go.IsAsset; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            EngineHost.Sync(this);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!comps.Exists(r.m_Type0.IsInstanceOfType)) AddComponent(r.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? UseRect() : transform;
            var c = AddRaw(type);
            if (c is MonoBehaviour mb) EngineHost.Wake(mb);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            return c;
        }

        internal RectTransform UseRect()
        {
            if (comps[0] is RectTransform r) return r;
            r = new RectTransform { go = this };
            r.TakeOver(transform);
            comps[0].destroyed = true;
            comps[0] = r;
            return r;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in comps) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.go.ActiveChain) return;
            foreach (var c in t.go.comps) if (c is T x) list.Add(x);
            foreach (var child in t.children) Collect(child, list, includeInactive);
        }

        // Active objects only.
        public static GameObject Find(string name)
        {
            // The whole name is compared here, so a path such as "Parent/Child" matches only an
            // object with that literal name, unlike Unity, which follows the path down the
            // hierarchy.
            foreach (var go in EngineHost.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped silently here, unlike Unity, whose default
            // SendMessage logs an error when nothing receives it.
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) EngineHost.Send(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Collider collider { get { return go.collider; } }
        public Renderer renderer { get { return go.renderer; } }
        public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parentT)
                if (t.go.ActiveChain)
                    foreach (var c in t.go.comps) if (c is T x) list.Add(x);
            return list.ToArray();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, on;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) { if (value) EngineHost.On(mb); else EngineHost.Off(mb); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started, queued;
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }
        public void StopAllCoroutines() { EngineHost.StopRoutines(this); }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame, fixedStep;
        internal bool done;
    }
}
