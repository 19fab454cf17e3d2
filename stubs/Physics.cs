// Stand-in for the engine's physics (UnityEngine): colliders are boxes aligned with the world axes,
// rigidbodies take forces and move, plain ray/sphere queries and contact messages. No real solver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    // The world-axis box enclosing its shape (object's scale and turn applied).
    public class Collider : Component
    {
        /// <summary>
        /// Any collider here, whatever its type, is matched in queries and contacts as the box Box
        /// returns, unlike Unity, which tests the collider's real shape.
        /// </summary>
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                Rigidbody r = null;
                for (Transform t = transform; t != null && r == null; t = t.parent) r = t.GetComponent<Rigidbody>();
                return r;
            }
        }
        public Bounds bounds { get { Box(out var lo, out var hi); var b = new Bounds(); b.SetMinMax(lo, hi); return b; } }
        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Half(Vector3 scale) => scale * 0.5f;
        internal void Box(out Vector3 lo, out Vector3 hi)
        {
            Vector3 s = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
            Vector3 h = Half(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 r = transform.right, u = transform.up, f = transform.forward;
            h = new Vector3(Math.Abs(r.x) * h.x + Math.Abs(u.x) * h.y + Math.Abs(f.x) * h.z,
                            Math.Abs(r.y) * h.x + Math.Abs(u.y) * h.y + Math.Abs(f.y) * h.z,
                            Math.Abs(r.z) * h.x + Math.Abs(u.z) * h.y + Math.Abs(f.z) * h.z);
            Vector3 c = transform.TransformPoint(Center);
            lo = c - h; hi = c + h;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Half(Vector3 scale) => Vector3.Scale(size, scale) * 0.5f;
    }

    // A box of side 2 * radius * the largest scale.
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Half(Vector3 s) => Vector3.one * (radius * Math.Max(s.x, Math.Max(s.y, s.z)));
    }

    // A ray down the suspension; not a box in queries or contacts.
    public class WheelCollider : Collider
    {
        public float radius = 0.5f, suspensionDistance = 0.3f;
        public float steerAngle { get; set; }
        public float brakeTorque { get; set; }
        public float rpm
        {
            // Derived from the body's speed along the wheel's forward axis, unlike Unity, where
            // rpm comes from the simulated spin of the wheel itself. For example, at 2π m/s with
            // radius 0.5 this gives 120.
            get { var b = attachedRigidbody; return b == null || radius <= 0 ? 0f : Vector3.Dot(b.velocity, transform.forward) / (2f * Mathf.PI * radius) * 60f; }
        }
        // Ignores triggers and its own vehicle.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default;
            if (!enabled || !gameObject.activeInHierarchy) return false;
            var hits = Physics.Cast(transform.position, -transform.up, radius + suspensionDistance, this);
            if (hits.Count == 0) return false;
            hit = new WheelHit { point = hits[0].point };
            return true;
        }
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    // Forces gathered between fixed steps, applied in Physics.Simulate.
    public class Rigidbody : Component
    {
        public float mass = 1f, drag;
        [SerializeField] internal float adrg = 0.05f;
        public bool isKinematic;
        public Vector3 centerOfMass;
        internal Vector3 dv, dvRate, dw, dwRate;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        static void Add(ref Vector3 now, ref Vector3 rate, Vector3 v, ForceMode mode, float m)
        {
            float k = m > 0 ? 1f / m : 0f;
            switch (mode)
            {
                case ForceMode.Force: rate += v * k; break;
                case ForceMode.Acceleration: rate += v; break;
                case ForceMode.Impulse: now += v * k; break;
                default: now += v; break;
            }
        }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Add(ref dv, ref dvRate, force, mode, mass);
        // Torque turns as force moves: divided by the mass, no inertia tensor.
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => Add(ref dw, ref dwRate, new Vector3(x, y, z), mode, mass);
        /// <summary>
        /// Like AddTorque, the torque is only divided by the mass, with no inertia tensor.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => Add(ref dw, ref dwRate, transform.rotation * torque, mode, mass);
        // Falls off linearly to nothing at radius (radius 0: no falloff).
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            Vector3 d = transform.TransformPoint(centerOfMass) - position;
            float dist = d.magnitude;
            if (radius > 0 && dist > radius) return;
            AddForce((dist > 1e-5f ? d / dist : Vector3.up) * (force * (radius > 0 ? 1f - dist / radius : 1f)));
        }
        /// <summary>
        /// The transform moves at once, unlike Unity, which carries the move out during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        /// <summary>
        /// Does nothing, since bodies never sleep in this stub.
        /// </summary>
        public void WakeUp() { }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { var r = collider.attachedRigidbody; return r != null ? r.gameObject : collider.gameObject; } }
    }

    // The project's named layers, numbered from 8 on first use.
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public static int NameToLayer(string name)
        {
            // An unknown name gets a new layer number here, unlike Unity, which returns -1.
            if (!layers.TryGetValue(name, out int l)) layers[name] = l = 8 + layers.Count;
            return l;
        }
    }

    // Queries see enabled colliders on active objects, not wheels; Simulate is the fixed step.
    public class Physics
    {
        /// <summary>
        /// Simulate never reads this, so bodies get no gravity, unlike Unity, which pulls every
        /// non-kinematic body that uses gravity.
        /// </summary>
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        class Contact { public Collider a, b; public bool trigger; }
        static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();
        static Physics() { EngineHost.OnReset += () => contacts.Clear(); }

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && !(c is WheelCollider)) list.Add(c);
            return list;
        }

        // Hits nearest first; a box holding the origin is skipped (a wheel's meets its top).
        internal static List<RaycastHit> Cast(Vector3 o, Vector3 dir, float max, WheelCollider wheel = null)
        {
            var hits = new List<RaycastHit>();
            float len = dir.magnitude;
            if (len < 1e-6f) return hits;
            dir /= len;
            Rigidbody own = wheel != null ? wheel.attachedRigidbody : null;
            Transform root = wheel != null ? Root(wheel.transform) : null;
            foreach (var c in Live())
            {
                if (wheel != null && (c.isTrigger || (own != null ? c.attachedRigidbody == own : Root(c.transform) == root))) continue;
                c.Box(out var lo, out var hi);
                float[] O = A(o), D = A(dir), L = A(lo), H = A(hi);
                if (O[0] > L[0] && O[0] < H[0] && O[1] > L[1] && O[1] < H[1] && O[2] > L[2] && O[2] < H[2])
                {
                    if (wheel != null) hits.Add(new RaycastHit { point = new Vector3(o.x, hi.y, o.z), collider = c });
                    continue;
                }
                float tmin = 0, tmax = max; bool miss = false; // slab test
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(D[i]) < 1e-9f) { miss = O[i] < L[i] || O[i] > H[i]; continue; }
                    float t1 = (L[i] - O[i]) / D[i], t2 = (H[i] - O[i]) / D[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tmin) tmin = t1;
                    if (t2 < tmax) tmax = t2;
                    miss = tmin > tmax;
                }
                if (miss) continue;
                hits.Add(new RaycastHit { point = o + dir * tmin, distance = tmin, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
        static Transform Root(Transform t) { while (t.parent != null) t = t.parent; return t; }
        static float[] A(Vector3 v) => new[] { v.x, v.y, v.z };
        static Vector3 V(float[] a) => new Vector3(a[0], a[1], a[2]);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            var h = Cast(origin, direction, maxDistance);
            hitInfo = h.Count > 0 ? h[0] : default;
            return h.Count > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) =>
            Cast(origin, direction, maxDistance).ToArray();
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var res = new List<Collider>();
            foreach (var c in Live())
            {
                c.Box(out var lo, out var hi);
                var p = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
                if ((p - position).sqrMagnitude <= radius * radius) res.Add(c);
            }
            return res.ToArray();
        }

        internal static void Simulate(float dt)
        {
            foreach (var b in Object.FindObjectsOfType<Rigidbody>())
            {
                Vector3 v = b.velocity + b.dvRate * dt + b.dv, w = b.angularVelocity + b.dwRate * dt + b.dw;
                b.dv = b.dvRate = b.dw = b.dwRate = Vector3.zero;
                if (b.isKinematic) continue;
                v *= Math.Max(0f, 1f - b.drag * dt);
                w *= Math.Max(0f, 1f - b.adrg * dt);
                if (w.magnitude > 7f) w = w.normalized * 7f; // the engine's default top angular speed
                b.velocity = v; b.angularVelocity = w;
                b.transform.position += v * dt;
                if (w.sqrMagnitude > 0) b.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * b.transform.rotation;
            }
            var cols = Live();
            var rbs = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++) rbs[i] = cols[i].attachedRigidbody;
            // Solid colliders without a body push moving bodies back out along the shallowest axis.
            for (int i = 0; i < cols.Count; i++)
            {
                // Only colliders without a body push back. Two bodies pass through each other
                // here, unlike Unity, which separates them.
                var b = rbs[i];
                if (b == null || b.isKinematic || cols[i].isTrigger) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    if (rbs[j] != null || cols[j].isTrigger) continue;
                    cols[i].Box(out var lo, out var hi); cols[j].Box(out var slo, out var shi);
                    float[] up = A(shi - lo), dn = A(hi - slo), n = new float[3]; // push + or - per axis
                    int axis = -1; float best = float.MaxValue, sign = 0;
                    for (int k = 0; k < 3; k++)
                    {
                        if (up[k] <= 0 || dn[k] <= 0) { axis = -2; break; }
                        if (up[k] < best) { best = up[k]; axis = k; sign = 1; }
                        if (dn[k] < best) { best = dn[k]; axis = k; sign = -1; }
                    }
                    if (axis < 0) continue;
                    n[axis] = sign;
                    Vector3 nv = V(n);
                    b.transform.position += nv * best;
                    float into = Vector3.Dot(b.velocity, nv);
                    if (into < 0) b.velocity -= nv * into;
                }
            }
            // Contacts: overlapping (or touching) pairs with a body on at least one side.
            var boxes = new Vector3[cols.Count * 2];
            for (int i = 0; i < cols.Count; i++) cols[i].Box(out boxes[2 * i], out boxes[2 * i + 1]);
            var now = new Dictionary<(int, int), Contact>();
            const float e = 1e-3f;
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (rbs[i] == null && rbs[j] == null) continue;
                    if (rbs[i] != null && rbs[i] == rbs[j]) continue;
                    Vector3 alo = boxes[2 * i], ahi = boxes[2 * i + 1], blo = boxes[2 * j], bhi = boxes[2 * j + 1];
                    if (alo.x > bhi.x + e || blo.x > ahi.x + e || alo.y > bhi.y + e || blo.y > ahi.y + e || alo.z > bhi.z + e || blo.z > ahi.z + e) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    now[ia < ib ? (ia, ib) : (ib, ia)] = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                }
            var old = contacts;
            contacts = now;
            foreach (var kv in now)
            {
                var c = kv.Value;
                bool had = old.Remove(kv.Key);
                if (c.trigger) { string m = had ? "OnTriggerStay" : "OnTriggerEnter"; Send(c.a, m, c.b); Send(c.b, m, c.a); }
                else if (!had) { Send(c.a, "OnCollisionEnter", new Collision { collider = c.b }); Send(c.b, "OnCollisionEnter", new Collision { collider = c.a }); }
            }
            foreach (var c in old.Values)
                if (c.trigger && c.a != null && c.b != null) { Send(c.a, "OnTriggerExit", c.b); Send(c.b, "OnTriggerExit", c.a); }
        }

        // To the collider's object and, when elsewhere, its body's object.
        static void Send(Collider self, string message, object arg)
        {
            if (self == null) return;
            var rb = self.attachedRigidbody;
            self.gameObject.SendMessage(message, arg);
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, arg);
        }
    }
}
