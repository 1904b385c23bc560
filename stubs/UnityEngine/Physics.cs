// Stand-in for Unity's physics (Rigidbody, colliders, trigger/collision messages, OverlapSphere); not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        Vector3 movePos;
        Quaternion moveRot;
        bool moveP, moveR;

        public Rigidbody()
        {
            Physics.bodies.Add(this);
        }

        public void MovePosition(Vector3 position)
        {
            movePos = position;
            moveP = true;
        }

        public void MoveRotation(Quaternion rot)
        {
            moveRot = rot;
            moveR = true;
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Mode and mass are ignored here, so every call adds the force straight to velocity,
            // unlike Unity, where Force and Impulse divide by mass and Force and Acceleration also
            // scale by the time step.
            velocity += force;
        }

        // The push falls off linearly to nothing at explosionRadius; upwardsModifier lowers the apparent centre.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float dist = d.magnitude;
            if (dist <= explosionRadius)
            {
                AddForce(d.normalized * (explosionForce * (1f - dist / explosionRadius)), mode);
            }
        }

        // Gravity, velocity and a floor at y = 0 that holds what comes from above y = -1; then queued moves.
        internal void Step(float dt)
        {
            Transform t = transform;
            if (!isKinematic)
            {
                if (useGravity)
                {
                    velocity.y -= 9.81f * dt;
                }
                Vector3 p = t.position, n = p + velocity * dt;
                if (n.y < 0f && p.y >= -1f)
                {
                    n.y = 0f;
                    if (velocity.y < 0f)
                    {
                        velocity.y = 0f;
                    }
                }
                t.position = n;
            }
            if (moveP)
            {
                t.position = movePos;
            }
            if (moveR)
            {
                t.rotation = moveRot;
            }
            moveP = moveR = false;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public Collider()
        {
            Physics.colliders.Add(this);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        /// <summary>
        /// Only gameObject is filled in this stub, unlike Unity's Collision, which also carries
        /// contacts, relative velocity and the other collider.
        /// </summary>
        public GameObject gameObject;
    }

    public static class Physics
    {
        // A collider in world space: a sphere (r > 0) or an oriented box (axes ax, half extents e).
        class Shape
        {
            public Collider c;
            public Rigidbody rb;
            public Vector3 p;
            public Vector3[] ax;
            public float[] e;
            public float r, bound;
        }

        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Physics()
        {
            Engine.onReset += () =>
            {
                bodies.Clear();
                colliders.Clear();
                touching.Clear();
            };
        }

        static bool Live(Component c)
        {
            return !c.destroyed && !c.pending && !c.gameObject.asset && c.gameObject.activeInHierarchy;
        }

        public static void Simulate(float step)
        {
            bodies.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            foreach (Rigidbody rb in bodies.ToArray())
            {
                if (Live(rb))
                {
                    rb.Step(step);
                }
            }
            List<Shape> all = new List<Shape>();
            foreach (Collider c in colliders)
            {
                if (Live(c) && c.gameObject.layer != 15)
                {
                    all.Add(Make(c));
                }
            }
            // Sweep along x: only shapes whose x extents overlap are paired; at least one side needs a rigidbody.
            all.Sort((a, b) => (a.p.x - a.bound).CompareTo(b.p.x - b.bound));
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Shape, Shape, bool)> hits = new List<(Shape, Shape, bool)>();
            for (int i = 0; i < all.Count; i++)
            {
                Shape a = all[i];
                float end = a.p.x + a.bound;
                for (int j = i + 1; j < all.Count && all[j].p.x - all[j].bound <= end; j++)
                {
                    Shape b = all[j];
                    if ((object)a.rb == b.rb)
                    {
                        continue;
                    }
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!trigger && Still(a) && Still(b) || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a.c, b.c));
                    bool was = touching.Contains((a.c, b.c)) || touching.Contains((b.c, a.c));
                    if (trigger || !was)
                    {
                        hits.Add((a, b, was));
                    }
                }
            }
            touching = now;
            // The only messages here are OnTriggerEnter and OnTriggerStay for triggers and one
            // OnCollisionEnter per new contact; unlike Unity, nothing sends OnTriggerExit,
            // OnCollisionStay or OnCollisionExit, and overlapping solid bodies are not pushed
            // apart.
            foreach ((Shape a, Shape b, bool was) in hits)
            {
                if (a.c.isTrigger || b.c.isTrigger)
                {
                    string m = was ? "OnTriggerStay" : "OnTriggerEnter";
                    Send(a, m, b.c);
                    Send(b, m, a.c);
                }
                else
                {
                    Send(a, "OnCollisionEnter", Hit(b));
                    Send(b, "OnCollisionEnter", Hit(a));
                }
            }
        }

        static bool Still(Shape s)
        {
            return (object)s.rb == null || s.rb.isKinematic;
        }

        static Collision Hit(Shape s)
        {
            return new Collision { gameObject = (object)s.rb != null ? s.rb.gameObject : s.c.gameObject };
        }

        // To the collider's object and to its rigidbody's object, if still there.
        static void Send(Shape s, string method, object arg)
        {
            if (Live(s.c))
            {
                Engine.SendMessage(s.c.gameObject, method, arg);
            }
            if ((object)s.rb != null && (object)s.rb.gameObject != s.c.gameObject && Live(s.rb))
            {
                Engine.SendMessage(s.rb.gameObject, method, arg);
            }
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            Shape s = new Shape { p = position, r = radius, bound = radius };
            List<Collider> l = new List<Collider>();
            foreach (Collider c in colliders)
            {
                if (((1 << c.gameObject.layer) & layerMask) != 0 && Live(c) && Overlap(s, Make(c)))
                {
                    l.Add(c);
                }
            }
            return l.ToArray();
        }

        static Shape Make(Collider c)
        {
            Transform t = c.transform;
            Vector3 s = t.lossy;
            float sx = System.Math.Abs(s.x), sy = System.Math.Abs(s.y), sz = System.Math.Abs(s.z);
            BoxCollider box = c as BoxCollider;
            Shape h = new Shape { c = c, p = t.TransformPoint(box != null ? box.center : Vector3.zero) };
            for (Transform u = t; (object)u != null && (object)h.rb == null; u = u.parent)
            {
                h.rb = u.gameObject.GetComponent<Rigidbody>();
            }
            if (c is SphereCollider sc)
            {
                h.r = h.bound = sc.radius * System.Math.Max(sx, System.Math.Max(sy, sz));
                return h;
            }
            Quaternion q = t.rotation;
            // Any collider that is not a sphere is treated as a box here, unlike Unity, where
            // capsule and mesh colliders keep their own shapes.
            Vector3 z = box != null ? box.size : Vector3.one;
            h.ax = new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
            h.e = new[] { System.Math.Abs(z.x) * sx / 2f, System.Math.Abs(z.y) * sy / 2f, System.Math.Abs(z.z) * sz / 2f };
            h.bound = new Vector3(h.e[0], h.e[1], h.e[2]).magnitude;
            return h;
        }

        static bool Overlap(Shape a, Shape b)
        {
            Vector3 d = b.p - a.p;
            float reach = a.bound + b.bound;
            if (d.sqrMagnitude > reach * reach)
            {
                return false;
            }
            if (a.r > 0f && b.r > 0f)
            {
                return true;
            }
            if (a.r > 0f || b.r > 0f)
            {
                return a.r > 0f ? SphereBox(a, b) : SphereBox(b, a);
            }
            // Separating axes of two oriented boxes: 3 + 3 face normals and 9 edge crosses.
            for (int i = 0; i < 15; i++)
            {
                Vector3 l = i < 3 ? a.ax[i] : i < 6 ? b.ax[i - 3] : Vector3.Cross(a.ax[(i - 6) / 3], b.ax[(i - 6) % 3]);
                if (l.sqrMagnitude > 1e-6f && System.Math.Abs(Vector3.Dot(d, l)) > Reach(a, l) + Reach(b, l))
                {
                    return false;
                }
            }
            return true;
        }

        static float Reach(Shape s, Vector3 l)
        {
            float r = 0f;
            for (int i = 0; i < 3; i++)
            {
                r += s.e[i] * System.Math.Abs(Vector3.Dot(s.ax[i], l));
            }
            return r;
        }

        static bool SphereBox(Shape s, Shape b)
        {
            Vector3 d = s.p - b.p;
            float sum = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = System.Math.Abs(Vector3.Dot(d, b.ax[i])) - b.e[i];
                if (o > 0f)
                {
                    sum += o * o;
                }
            }
            return sum <= s.r * s.r;
        }
    }
}
