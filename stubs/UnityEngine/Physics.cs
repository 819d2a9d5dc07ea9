// Stand-in for the Unity engine (physics): lets the game's code run here; not the real Unity engine.
// A small simulation run after each FixedUpdate round: gravity and velocity for non-kinematic bodies,
// every collider an oriented box, penetrations pushed out along the other box's face normal, and
// OnCollisionEnter sent to both objects when a pair starts touching.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        static Rigidbody() { Physics.Hook(); }

        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // The box in the collider's own (unscaled) local frame; false when there is no shape.
        internal virtual bool LocalBox(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; return false; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        /// <summary>
        /// A capsule collides here as a box, one diameter wide and at least one diameter long on
        /// its direction axis (radius 0.5, height 2, direction 1 gives size 1, 2, 1); in Unity its
        /// ends stay rounded.
        /// </summary>
        internal override bool LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = 2f * radius;
            s = new Vector3(d, d, d);
            s[direction] = Math.Max(height, d);
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// The mesh collides as its bounding box, while Unity uses the mesh's own shape; with no
        /// mesh, the collider takes no part.
        /// </summary>
        internal override bool LocalBox(out Vector3 c, out Vector3 s)
        {
            c = s = Vector3.zero;
            if (sharedMesh == null) return false;
            c = sharedMesh.bounds.center;
            s = sharedMesh.bounds.size;
            return true;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
    }

    public static class Physics
    {
        const float Skin = 0.001f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static bool hooked;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(PairComparer.Instance);

        static Physics() { Hook(); }

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.FixedStepped += Simulate;
        }

        struct Box
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 center, half;
            public Vector3 ax0, ax1, ax2;
            public float reach;
            public Vector3 Axis(int i) => i == 0 ? ax0 : i == 1 ? ax1 : ax2;
            public float Project(Vector3 n) =>
                Math.Abs(Vector3.Dot(ax0, n)) * half.x + Math.Abs(Vector3.Dot(ax1, n)) * half.y + Math.Abs(Vector3.Dot(ax2, n)) * half.z;
        }

        static bool MakeBox(Collider c, Rigidbody body, out Box b)
        {
            b = default;
            if (!c.LocalBox(out Vector3 lc, out Vector3 ls)) return false;
            Transform t = c.transform;
            Quaternion r = t.rotation;
            b.collider = c;
            b.body = body;
            b.center = t.TransformPoint(lc);
            b.half = new Vector3(
                (t.TransformPoint(lc + new Vector3(ls.x * 0.5f, 0f, 0f)) - b.center).magnitude,
                (t.TransformPoint(lc + new Vector3(0f, ls.y * 0.5f, 0f)) - b.center).magnitude,
                (t.TransformPoint(lc + new Vector3(0f, 0f, ls.z * 0.5f)) - b.center).magnitude);
            b.ax0 = r * Vector3.right;
            b.ax1 = r * Vector3.up;
            b.ax2 = r * Vector3.forward;
            b.reach = b.half.magnitude;
            return true;
        }

        static Vector3 Free(Vector3 v, RigidbodyConstraints c)
        {
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }

        // Oriented boxes a (moving) and b: false when apart. Otherwise normal is the face normal of b
        // (pointing towards a) along which a leaves b most cheaply given its frozen axes, and push is
        // the move that takes a out (zero when only touching).
        static bool Test(in Box a, in Box b, RigidbodyConstraints cons, out Vector3 push, out Vector3 normal)
        {
            push = normal = Vector3.zero;
            Vector3 d = a.center - b.center;
            if (d.magnitude > a.reach + b.reach + Skin) return false;
            for (int i = 0; i < 3; i++)
            {
                Vector3 ax = a.Axis(i);
                if (Math.Abs(Vector3.Dot(d, ax)) > a.half[i] + b.Project(ax) + Skin) return false;
            }
            float best = float.MaxValue, least = float.MaxValue;
            Vector3 fallback = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                Vector3 ax = b.Axis(i);
                float dist = Vector3.Dot(d, ax);
                float overlap = b.half[i] + a.Project(ax) - Math.Abs(dist);
                if (overlap < -Skin) return false;
                Vector3 n = dist >= 0f ? ax : -ax;
                if (overlap < least) { least = overlap; fallback = n; }
                Vector3 free = Free(n, cons);
                float f = free.sqrMagnitude;
                if (f < 1e-6f) continue;
                float cost = Math.Max(overlap, 0f) / (float)Math.Sqrt(f);
                if (cost < best)
                {
                    best = cost;
                    normal = n;
                    push = overlap > 0f ? free * (overlap / f) : Vector3.zero;
                }
            }
            if (best == float.MaxValue) normal = fallback;
            return true;
        }

        struct Contact
        {
            public Collider own, other;
            public Rigidbody body, otherBody;
        }

        static void Simulate(float dt)
        {
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            if (bodies.Length == 0 && touching.Count == 0) return;

            var solids = new List<Box>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                // Trigger colliders are skipped and no OnTriggerEnter is ever sent, while Unity
                // sends trigger messages for them.
                if (c == null || !c.enabled || c.isTrigger) continue;
                if (MakeBox(c, c.attachedRigidbody, out Box b)) solids.Add(b);
            }

            var now = new HashSet<(Collider, Collider)>(PairComparer.Instance);
            var started = new List<Contact>();
            foreach (Rigidbody body in bodies)
            {
                if (body == null || body.isKinematic) continue;
                RigidbodyConstraints cons = body.constraints;
                Vector3 v = body.velocity;
                if (body.useGravity) v += gravity * dt;
                v = Free(v, cons);

                var own = new List<Collider>();
                float smallest = float.MaxValue;
                foreach (Box b in solids)
                {
                    if (!ReferenceEquals(b.body, body)) continue;
                    own.Add(b.collider);
                    smallest = Math.Min(smallest, Math.Min(b.half.x, Math.Min(b.half.y, b.half.z)));
                }
                // Sub-steps of at most half the body's thinnest half-size, so fast falls do not tunnel.
                float maxStep = own.Count > 0 ? Math.Max(smallest * 0.5f, 0.02f) : float.MaxValue;
                int steps = (int)Math.Min(64, Math.Max(1, Math.Ceiling(v.magnitude * dt / maxStep)));
                float h = dt / steps;

                for (int s = 0; s < steps; s++)
                {
                    body.transform.position += Free(v * h, cons);
                    foreach (Collider oc in own)
                    {
                        if (!MakeBox(oc, body, out Box mine)) continue;
                        foreach (Box other in solids)
                        {
                            if (ReferenceEquals(other.body, body)) continue;
                            if (!Test(mine, other, cons, out Vector3 push, out Vector3 n)) continue;
                            // Only this body is pushed out. A second non-kinematic body it hits is
                            // not moved. Only the velocity part going into the face is removed, so
                            // there is no bounce, no friction and no rotation, all of which Unity
                            // applies.
                            if (push != Vector3.zero) { body.transform.position += push; mine.center += push; }
                            float into = Vector3.Dot(v, n);
                            if (into < 0f) v = Free(v - n * into, cons);
                            var key = (oc, other.collider);
                            if (now.Add(key) && !touching.Contains(key) && !touching.Contains((other.collider, oc)))
                            {
                                started.Add(new Contact
                                {
                                    own = oc, other = other.collider, body = body, otherBody = other.body
                                });
                            }
                        }
                    }
                }
                body.velocity = v;
            }
            touching = now;

            // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and OnCollisionExit,
            // which never happen in this stub.
            foreach (Contact c in started)
            {
                var toBody = new Collision
                {
                    collider = c.other, rigidbody = c.otherBody
                };
                var toOther = new Collision
                {
                    collider = c.own, rigidbody = c.body
                };
                if (c.body != null) c.body.gameObject.SendMessage("OnCollisionEnter", toBody, SendMessageOptions.DontRequireReceiver);
                GameObject otherObject = c.otherBody != null ? c.otherBody.gameObject : c.other != null ? c.other.gameObject : null;
                if (otherObject != null) otherObject.SendMessage("OnCollisionEnter", toOther, SendMessageOptions.DontRequireReceiver);
            }
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public static readonly PairComparer Instance = new PairComparer();
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            public int GetHashCode((Collider, Collider) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
