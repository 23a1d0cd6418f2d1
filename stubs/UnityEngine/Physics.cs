// Stand-in for Unity's physics, as far as the mini-games need it: gravity on Rigidbody with its constraints,
// axis-aligned box colliders (rotation is not taken into account), resting contact with friction, and
// OnCollisionEnter. Run by the frame loop once a frame, before Update.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the position freezes and FreezeRotation exist here; Unity also has FreezeRotationX,
    /// FreezeRotationY, FreezeRotationZ, FreezePosition and FreezeAll.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112,
    }

    public class Collider : Behaviour
    {
        internal static readonly List<Collider> all = new List<Collider>();

        public Collider()
        {
            all.Add(this);
        }

        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Size { get { return Vector3.one; } }

        internal bool Live
        {
            get { return !destroyed && enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>The world box: min corner and max corner.</summary>
        internal void Bounds(Vector3 position, out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.localScale;
            Vector3 c = position + new Vector3(Center.x * s.x, Center.y * s.y, Center.z * s.z);
            Vector3 h = new Vector3(Math.Abs(Size.x * s.x), Math.Abs(Size.y * s.y), Math.Abs(Size.z * s.z)) * 0.5f;
            min = c - h;
            max = c + h;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    /// <summary>
    /// A capsule gets the base class's unit box, scaled by its transform, whereas Unity's
    /// CapsuleCollider has its own center, radius, height and direction.
    /// </summary>
    public class CapsuleCollider : Collider
    {
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>
    /// Gravity acts on every body here; Unity's Rigidbody also has useGravity, isKinematic and
    /// mass, which this stub lacks.
    /// </summary>
    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        internal readonly List<Collider> touching = new List<Collider>();
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        public Rigidbody()
        {
            all.Add(this);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        /// <summary>Friction of the default material: sliding on a surface slows by this times gravity.</summary>
        const float Friction = 0.6f;

        public static void Simulate(float dt)
        {
            Rigidbody.all.RemoveAll(b => b.destroyed);
            Collider.all.RemoveAll(c => c.destroyed);
            foreach (Rigidbody body in Rigidbody.all.ToArray())
            {
                if (body.gameObject.activeInHierarchy)
                {
                    Step(body, dt);
                }
            }
        }

        static float Axis(Vector3 v, int i)
        {
            return i == 0 ? v.x : i == 1 ? v.y : v.z;
        }

        static Vector3 With(Vector3 v, int i, float value)
        {
            if (i == 0) v.x = value;
            else if (i == 1) v.y = value;
            else v.z = value;
            return v;
        }

        static void Step(Rigidbody body, float dt)
        {
            Transform t = body.transform;
            Vector3 v = body.velocity + gravity * dt;
            for (int i = 0; i < 3; i++)
            {
                if (((int)body.constraints & (2 << i)) != 0)
                {
                    v = With(v, i, 0f);
                }
            }
            Vector3 before = t.position;
            Vector3 pos = before + v * dt;
            Collider own = Array.Find(body.GetComponents<Collider>(), c => c.Live);
            List<Collider> touched = new List<Collider>();
            bool grounded = false;
            if (own != null)
            {
                foreach (Collider other in Collider.all.ToArray())
                {
                    // Colliders on any Rigidbody are skipped, so two bodies never collide or raise
                    // OnCollisionEnter with each other here, unlike Unity.
                    if (!other.Live || other.GetComponent<Rigidbody>() != null)
                    {
                        continue;
                    }
                    Vector3 min, max, oMin, oMax, pMin, pMax;
                    own.Bounds(pos, out min, out max);
                    other.Bounds(other.transform.position, out oMin, out oMax);
                    if (min.x > oMax.x || max.x < oMin.x || min.y > oMax.y || max.y < oMin.y || min.z > oMax.z || max.z < oMin.z)
                    {
                        continue;
                    }
                    // pushed out along the axis it came in by, or else the one of least overlap
                    own.Bounds(before, out pMin, out pMax);
                    int axis = -1;
                    float best = float.MaxValue;
                    float push = 0f;
                    for (int i = 1; i < 4; i++)
                    {
                        int a = i % 3; // y first
                        float up = Axis(oMax, a) - Axis(min, a);
                        float down = Axis(max, a) - Axis(oMin, a);
                        bool cameFromAbove = Axis(pMin, a) >= Axis(oMax, a) - 1e-4f;
                        bool cameFromBelow = Axis(pMax, a) <= Axis(oMin, a) + 1e-4f;
                        if (cameFromAbove || cameFromBelow)
                        {
                            axis = a;
                            push = cameFromAbove ? up : -down;
                            break;
                        }
                        if (Math.Min(up, down) < best)
                        {
                            best = Math.Min(up, down);
                            axis = a;
                            push = up < down ? up : -down;
                        }
                    }
                    pos = With(pos, axis, Axis(pos, axis) + push);
                    if (Axis(v, axis) * push < 0f)
                    {
                        v = With(v, axis, 0f);
                    }
                    grounded |= axis == 1 && push >= 0f;
                    touched.Add(other);
                }
            }
            if (grounded)
            {
                Vector3 flat = new Vector3(v.x, 0f, v.z);
                float speed = flat.magnitude;
                float slowed = Math.Max(0f, speed - Friction * -gravity.y * dt);
                v = speed > 0f ? new Vector3(v.x * slowed / speed, v.y, v.z * slowed / speed) : v;
            }
            t.position = pos;
            body.velocity = v;
            foreach (Collider other in touched)
            {
                if (!body.touching.Contains(other))
                {
                    // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
                    // OnCollisionExit.
                    body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other });
                    other.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own });
                }
            }
            body.touching.Clear();
            body.touching.AddRange(touched);
        }
    }
}
