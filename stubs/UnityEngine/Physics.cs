// Stand-in for the Unity engine: rigidbodies, boxes aligned with the axes, triggers, collisions and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has the Acceleration and VelocityChange modes, which this stub lacks.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Impulse ? force / mass : force * Physics.step / mass;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        internal const float step = 0.02f;
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((a, b));
                ignored.Add((b, a));
            }
            else
            {
                ignored.Remove((a, b));
                ignored.Remove((b, a));
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            float nearest = float.MaxValue;
            Vector3 d = direction.normalized;
            foreach (Collider box in Object.FindObjectsOfType<Collider>())
            {
                float near = 0f;
                float far = float.MaxValue;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    inside &= origin[i] > box.min[i] && origin[i] < box.max[i];
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        far = origin[i] < box.min[i] || origin[i] > box.max[i] ? -1f : far;
                        continue;
                    }
                    float t1 = (box.min[i] - origin[i]) / d[i];
                    float t2 = (box.max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far && near < nearest)
                {
                    nearest = near;
                    hit = new RaycastHit { collider = box, point = origin + d * near };
                }
            }
            return hit.collider;
        }

        internal static void Reset()
        {
            ignored.Clear();
            contacts.Clear();
            touching.Clear();
        }

        internal static void Simulate()
        {
            Collider[] boxes = Object.FindObjectsOfType<Collider>();
            var nowContacts = new HashSet<(Collider, Collider)>();
            var nowTouching = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                // Every rigidbody takes gravity here. Unity skips it when useGravity is false, a
                // flag this stub does not have.
                body.velocity += new Vector3(0f, -9.81f, 0f) * step;
                body.velocity *= Math.Max(0f, 1f - body.drag * step);
                body.transform.position += body.velocity * step;
                foreach (Collider own in boxes.Where(b => b.gameObject == body.gameObject))
                {
                    foreach (Collider other in boxes.Where(b => b.gameObject != body.gameObject && !ignored.Contains((own, b))))
                    {
                        if (own.isTrigger || other.isTrigger)
                        {
                            if (Depth(own, other).depth > 0f)
                            {
                                nowTouching.Add((own, other));
                            }
                        }
                        else if (PushOut(body, own, other))
                        {
                            nowContacts.Add((own, other));
                        }
                    }
                }
            }
            // Only OnCollisionEnter is sent in this stub. Unity also sends OnCollisionStay and
            // OnCollisionExit.
            foreach ((Collider a, Collider b) in nowContacts.Where(p => !contacts.Contains(p)))
            {
                Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision(b));
                Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision(a));
            }
            foreach ((Collider a, Collider b) in nowTouching)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.SendToObject(a.gameObject, message, b);
                Engine.SendToObject(b.gameObject, message, a);
            }
            foreach ((Collider a, Collider b) in touching.Where(p => !nowTouching.Contains(p) && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy))
            {
                Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            contacts = nowContacts;
            touching = nowTouching;
        }

        static bool PushOut(Rigidbody body, Collider own, Collider other)
        {
            (float depth, int axis, float shift) = Depth(own, other);
            if (depth < -0.001f)
            {
                return false;
            }
            if (depth > 0f)
            {
                body.transform.position[axis] += shift;
                if (body.velocity[axis] * shift < 0f)
                {
                    body.velocity[axis] = 0f;
                }
            }
            return true;
        }

        static (float depth, int axis, float shift) Depth(Collider own, Collider other)
        {
            (float depth, int axis, float shift) least = (float.MaxValue, 0, 0f);
            for (int i = 0; i < 3; i++)
            {
                float down = own.max[i] - other.min[i];
                float upward = other.max[i] - own.min[i];
                float depth = Math.Min(down, upward);
                if (depth < least.depth)
                {
                    least = (depth, i, down < upward ? -down : upward);
                }
            }
            return least;
        }
    }
}
