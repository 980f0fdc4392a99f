// Stand-in for the Unity engine: box colliders, falling bodies, triggers and raycasts, as far as the
// scripts in src/ rest on them. It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box around its object's position. Boxes that only touch faces do not overlap.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 half => size * 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collision
    {
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;

        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        /// <summary>
        /// The layer's number; a name not seen before gets the next one.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, ~0);
        }

        /// <summary>
        /// Finds the nearest non-trigger collider on the mask within maxDistance, skipping those that
        /// hold the origin; the point lies exactly on the face that was hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (Collider box in Colliders().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector3 center = box.transform.position;
                if (Cast(origin, direction, center - box.half, center + box.half, ref maxDistance, out Vector3 point))
                {
                    hitInfo = new RaycastHit { collider = box, point = point };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void ForgetOverlaps()
        {
            overlaps.Clear();
        }

        /// <summary>
        /// Moves each non-kinematic body by velocity x dt; one that would enter a non-trigger collider
        /// outside its hierarchy stops resting exactly against it and gets OnCollisionEnter. Then a
        /// trigger that starts to overlap a collider sends both objects OnTriggerEnter.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders().ToList();
            foreach (Rigidbody body in Engine.Objects.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic).ToList())
            {
                Vector3 move = body.velocity * dt;
                float reach = move.magnitude;
                if (reach == 0) continue;
                Transform root = body.transform.root;
                Vector3? stop = null;
                foreach (Collider own in colliders.Where(c => !c.isTrigger && c.transform.root == root))
                {
                    foreach (Collider other in colliders.Where(c => !c.isTrigger && c.transform.root != root))
                    {
                        // Sweeping the box is casting its centre against the other box grown by its size.
                        Vector3 center = other.transform.position, grown = own.half + other.half;
                        if (Cast(own.transform.position, move, center - grown, center + grown, ref reach, out Vector3 point))
                        {
                            stop = point - (own.transform.position - body.transform.position);
                        }
                    }
                }
                body.transform.position = stop ?? body.transform.position + move;
                if (stop != null) Engine.Send(body.gameObject, "OnCollisionEnter", new Collision());
            }

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c != trigger && Overlap(trigger, c)))
                {
                    now.Add((trigger, other));
                    if (overlaps.Contains((trigger, other))) continue;
                    Engine.Send(trigger.gameObject, "OnTriggerEnter", other);
                    Engine.Send(other.gameObject, "OnTriggerEnter", trigger);
                }
            }
            overlaps = now;
        }

        static IEnumerable<Collider> Colliders()
        {
            return Engine.Objects.SelectMany(o => o.components).OfType<Collider>();
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, r = a.half + b.half;
            return Math.Abs(d.x) < r.x && Math.Abs(d.y) < r.y && Math.Abs(d.z) < r.z;
        }

        /// <summary>
        /// Where a ray from origin along direction enters the box lo..hi no farther than reach, which
        /// becomes that distance. A box that holds the origin, or that the ray only runs along, is missed.
        /// </summary>
        static bool Cast(Vector3 origin, Vector3 direction, Vector3 lo, Vector3 hi, ref float reach, out Vector3 point)
        {
            float length = direction.magnitude;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x / length, direction.y / length, direction.z / length };
            float[] l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity, face = 0;
            int axis = 0;
            for (int k = 0; k < 3; k++)
            {
                if (d[k] == 0)
                {
                    if (o[k] <= l[k] || h[k] <= o[k]) exit = -1;
                    continue;
                }
                float near = d[k] > 0 ? l[k] : h[k], far = d[k] > 0 ? h[k] : l[k];
                if (enter < (near - o[k]) / d[k])
                {
                    enter = (near - o[k]) / d[k];
                    face = near;
                    axis = k;
                }
                exit = Math.Min(exit, (far - o[k]) / d[k]);
            }
            point = default;
            if (enter < 0 || exit < enter || reach < enter) return false;
            reach = enter;
            // The hit axis takes the face's own value, so positions stay on whole and half units.
            for (int k = 0; k < 3; k++)
            {
                o[k] = k == axis ? face : o[k] + d[k] * enter;
            }
            point = new Vector3(o[0], o[1], o[2]);
            return true;
        }
    }
}
