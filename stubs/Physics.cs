// Stand-in for the engine's physics (UnityEngine: Rigidbody, Collider, BoxCollider, Physics,
// LayerMask): gravity on bodies that are not kinematic, resting on the box colliders below them
// (but those of layers set to ignore each other), raycasts against box colliders, and
// OnTriggerEnter when a body's collider meets a trigger.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    /// <summary>
    /// angularVelocity and centerOfMass are stored but never read by this simulation, and bodies
    /// never rotate, unlike Unity.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1;

        // A force over one physics step of the engine (0.02 s).
        public void AddForce(Vector3 force) => velocity += force / mass * 0.02f;
    }

    /// <summary>
    /// Only BoxCollider takes part in raycasts, resting and triggers here, so any other collider
    /// shape is ignored.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Vector3 center;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        // The project's layer settings: bodies on these two layers don't collide.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            // Here the pair only stops resting on each other, and triggers between these layers
            // still fire; Unity's setting also suppresses trigger events.
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static void Reset() => touching = new HashSet<(Collider, Collider)>();

        struct Box
        {
            public Vector3 c;
            public Vector3[] ax;
            public Vector3 h;
        }

        static Box World(BoxCollider b)
        {
            Transform t = b.transform;
            Quaternion r = t.rotation;
            return new Box { c = t.position + r * b.center, ax = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward }, h = b.size * 0.5f };
        }

        static IEnumerable<BoxCollider> Colliders()
        {
            foreach (GameObject g in Engine.Objects.ToArray())
                if (g.IsLive && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is BoxCollider b) yield return b;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(origin, direction.normalized, out hitInfo, maxDistance, b => (layerMask & (1 << b.gameObject.layer)) != 0);

        static bool Cast(Vector3 origin, Vector3 dir, out RaycastHit hitInfo, float maxDistance, Func<BoxCollider, bool> accept)
        {
            hitInfo = default;
            bool found = false;
            foreach (BoxCollider b in Colliders())
            {
                // Triggers are always skipped here, while Unity's raycast hits triggers by
                // default.
                if (b.isTrigger || !accept(b)) continue;
                if (HitBox(World(b), origin, dir, out float dist, out Vector3 normal) && dist <= maxDistance && (!found || dist < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * dist, normal = normal, distance = dist };
                }
            }
            return found;
        }

        // Slab test in the box's own axes; a ray that starts inside the box does not hit it.
        static bool HitBox(Box box, Vector3 origin, Vector3 dir, out float dist, out Vector3 normal)
        {
            dist = 0;
            normal = Vector3.zero;
            Vector3 rel = origin - box.c;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(rel, box.ax[i]), d = Vector3.Dot(dir, box.ax[i]), h = box.h[i];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (Math.Abs(o) > h) return false;
                    continue;
                }
                float tNear = (-h - o) / d, tFar = (h - o) / d, sign = -1;
                if (tNear > tFar) { (tNear, tFar) = (tFar, tNear); sign = 1; }
                if (tNear > tmin) { tmin = tNear; normal = box.ax[i] * sign; }
                tmax = Math.Min(tmax, tFar);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            dist = tmin;
            return true;
        }

        // Separating axis test of two oriented boxes.
        static bool Overlap(Box a, Box b)
        {
            List<Vector3> axes = new List<Vector3>(a.ax);
            axes.AddRange(b.ax);
            foreach (Vector3 u in a.ax)
                foreach (Vector3 v in b.ax) axes.Add(Vector3.Cross(u, v));
            Vector3 d = b.c - a.c;
            foreach (Vector3 l in axes)
            {
                if (l.magnitude < 1e-5f) continue;
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += Math.Abs(Vector3.Dot(a.ax[i] * a.h[i], l));
                    rb += Math.Abs(Vector3.Dot(b.ax[i] * b.h[i], l));
                }
                if (Math.Abs(Vector3.Dot(d, l)) > ra + rb) return false;
            }
            return true;
        }

        internal static void Simulate(float dt)
        {
            List<BoxCollider> all = new List<BoxCollider>(Colliders());
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (GameObject g in Engine.Objects.ToArray())
            {
                if (!g.IsLive || !g.activeInHierarchy || !(g.GetComponent(typeof(Rigidbody)) is Rigidbody body)) continue;
                Transform root = g.transform.root;
                if (!body.isKinematic)
                {
                    body.velocity += gravity * dt;
                    g.transform.position += body.velocity * dt;
                    foreach (Component own in g.components.ToArray())
                        if (own is BoxCollider box) Rest(body, box, root, dt);
                }
                foreach (BoxCollider mine in all)
                {
                    if (!IsPartOf(mine.transform, g.transform)) continue;
                    foreach (BoxCollider trigger in all)
                        if (trigger.isTrigger && trigger.transform.root != root && Overlap(World(mine), World(trigger)))
                        {
                            now.Add((mine, trigger));
                            if (touching.Contains((mine, trigger))) continue;
                            // Only OnTriggerEnter is sent here; no OnTriggerStay, OnTriggerExit or
                            // OnCollisionEnter messages follow, which Unity sends.
                            Engine.Message(trigger.gameObject, "OnTriggerEnter", mine);
                            Engine.Message(g, "OnTriggerEnter", trigger);
                        }
                }
            }
            touching = now;
        }

        static bool IsPartOf(Transform t, Transform body)
        {
            for (; t != null; t = t.parent)
                if (t == body) return true;
            return false;
        }

        // Keeps the body's collider from sinking into a collider below it.
        static void Rest(Rigidbody body, BoxCollider own, Transform root, float dt)
        {
            if (own.isTrigger) return;
            Box box = World(own);
            float h = own.size.y * 0.5f;
            Vector3 top = box.c + Vector3.up * h;
            // Only downward contact is resolved here: boxes beside or above the body don't stop
            // it, and there is no bounce or friction as in Unity's solver.
            if (!Cast(top, Vector3.down, out RaycastHit hit, 2 * h + Math.Abs(body.velocity.y * dt),
                b => b.transform.root != root && !ignored.Contains((own.gameObject.layer, b.gameObject.layer)))) return;
            float sink = 2 * h - hit.distance;
            if (sink <= 0) return;
            body.transform.position += Vector3.up * sink;
            if (body.velocity.y < 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
        }
    }
}
