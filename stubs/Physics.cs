// Stand-in for UnityEngine's physics (Collider, Rigidbody, Renderer, Collision, RaycastHit, Physics):
// no physics engine. Boxes are axis-aligned, centred on the object, sized localScale x meshSize;
// bodies move by their velocity (no gravity); contacts and rays are worked out from those boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// The box is axis-aligned and takes only this object's localScale. Unity's bounds enclose
        /// the collider as it is rotated and scaled in the world, parents included, so a turned or
        /// nested collider gets a different box here.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(transform.localScale, gameObject.meshSize));
    }

    public class Renderer : Component
    {
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(transform.localScale, gameObject.meshSize));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.ActiveObjects()
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static bool HasBody(Transform t) => t != null && (t.GetComponent<Rigidbody>() != null || HasBody(t.parent));

        static bool Overlap(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
                if (Math.Abs(a.center[i] - b.center[i]) >= (a.size[i] + b.size[i]) / 2) return false;
            return true;
        }

        internal static void Reset() => touching.Clear();

        /// <summary>Moves the bodies, then reports each pair of boxes that has just begun to overlap.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.ActiveObjects().SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                if (!body.isKinematic) body.transform.position += body.velocity * deltaTime;

            var colliders = Colliders();
            var bodies = colliders.Select(c => HasBody(c.transform)).ToList();
            var boxes = colliders.Select(c => c.bounds).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var begun = new List<(Collider a, Collider b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(bodies[i] || bodies[j]) || !Overlap(boxes[i], boxes[j])) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) begun.Add((a, b));
                }
            touching = now;

            // Only enter messages are sent from this step. Unity also sends stay and exit
            // messages, and no pair that stops overlapping gets one here.
            foreach (var (a, b) in begun)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Engine.SendAll(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision(b.gameObject));
                Engine.SendAll(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision(a.gameObject));
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
            => Raycast(origin, direction, out hitInfo, float.PositiveInfinity);

        /// <summary>The nearest box the ray enters within maxDistance; a box holding the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                Bounds b = c.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float lo = b.min[i], hi = b.max[i], o = origin[i];
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        if (o < lo || o > hi) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / d[i], t2 = (hi - o) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter > 0 && enter <= best)
                {
                    best = enter;
                    hitInfo = new RaycastHit { distance = enter, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
