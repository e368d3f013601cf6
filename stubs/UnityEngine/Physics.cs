// Stand-in for the engine's physics, only as far as the scripts' handlers need: each fixed step
// sends OnTriggerEnter/OnTriggerExit for overlapping collider boxes (turned with their transforms)
// where one side is a trigger and one side has a Rigidbody. A body that is not kinematic moves by
// its velocity; bodies do not fall or collide.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2; } set { extents = value * 0.5f; } }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public void Encapsulate(Vector3 p)
        {
            Vector3 lo = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
            Vector3 hi = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            center = (lo + hi) * 0.5f; extents = (hi - lo) * 0.5f;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 o, Vector3 d) { origin = o; direction = d.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool detectCollisions = true;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 centerOfMass;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// Places the body at once, and MoveRotation does the same. The engine applies both during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? f / (mode == ForceMode.Impulse ? mass : 1) : f * Time.fixedDeltaTime / (mode == ForceMode.Force ? mass : 1); }
        public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
        /// <summary>
        /// Empty in this stub: torque never changes angularVelocity and nothing turns, unlike the
        /// engine. Sleep and WakeUp do nothing either.
        /// </summary>
        public void AddTorque(Vector3 t) { }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;
        /// <summary>The world box around the collider's local box.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 c = LocalCenter, e = LocalSize * 0.5f;
                Transform t = transform;
                Vector3 p = t.position, s = t.lossyScale;
                Quaternion r = t.rotation;
                var b = new Bounds(p + r * Vector3.Scale(s, c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(p + r * Vector3.Scale(s, c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
        /// <summary>The collider's own box in the world: centre, axes and half sizes.</summary>
        internal void WorldBox(out Vector3 centre, out Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = Vector3.Scale(t.lossyScale, LocalSize * 0.5f);
            centre = t.TransformPoint(LocalCenter);
            axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
        /// <summary>Whether the two colliders' boxes overlap (separating axis test on the turned boxes).</summary>
        internal bool Overlaps(Collider other)
        {
            WorldBox(out Vector3 ca, out Vector3[] a, out Vector3 ea);
            other.WorldBox(out Vector3 cb, out Vector3[] b, out Vector3 eb);
            Vector3 d = cb - ca;
            var tests = new List<Vector3>(a) { b[0], b[1], b[2] };
            foreach (var u in a) foreach (var v in b) tests.Add(Vector3.Cross(u, v));
            foreach (var axis in tests)
            {
                if (axis.sqrMagnitude < 1e-8f) continue;
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++) { ra += ea[i] * Math.Abs(Vector3.Dot(a[i], axis)); rb += eb[i] * Math.Abs(Vector3.Dot(b[i], axis)); }
                if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb) return false;
            }
            return true;
        }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            bool got = Physics.Linecast(ray.origin, ray.GetPoint(maxDistance), out hit, this);
            return got;
        }
        /// <summary>
        /// Clamps to the world axis-aligned bounds, so for a turned box or a sphere the point can
        /// lie outside the collider. The engine returns the nearest point on the collider's own
        /// shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 p)
        {
            Bounds b = bounds;
            return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
        }
    }
    public class PhysicMaterial : Object { }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// A sphere counts as the cube around it, so the cube's corners overlap and take hits where
        /// the engine's sphere would not. The scale also stretches each axis on its own here, while
        /// the engine scales the radius by the largest axis.
        /// </summary>
        internal override Vector3 LocalSize => Vector3.one * radius * 2;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize
        {
            get { var s = Vector3.one * radius * 2; s[direction] = Math.Max(height, radius * 2); return s; }
        }
    }
    public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        /// <summary>The colliders of the live objects (the engine adds them; destroyed ones are dropped with the objects).</summary>
        internal static readonly List<Collider> colliders = new List<Collider>();
        /// <summary>The rigidbodies of the live objects, kept the same way.</summary>
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();

        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        internal static void Step()
        {
            foreach (Rigidbody body in rigidbodies)
                if (!body.destroyed && !body.isKinematic && body.gameObject.activeInHierarchy) body.position += body.velocity * Time.fixedDeltaTime;
            var all = colliders.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToArray();
            var bodies = new Rigidbody[all.Length];
            var boxes = new Bounds[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                bodies[i] = all[i].attachedRigidbody;
                boxes[i] = all[i].bounds;
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                Collider a = all[i];
                Rigidbody ra = bodies[i];
                if (ra is null) continue;
                for (int j = 0; j < all.Length; j++)
                {
                    Collider b = all[j];
                    if (i == j || !(a.isTrigger || b.isTrigger)) continue;
                    Rigidbody rb = bodies[j];
                    if (ReferenceEquals(rb, ra) || !(rb is null) && b.GetInstanceID() < a.GetInstanceID()) continue;
                    if (boxes[i].Intersects(boxes[j]) && a.Overlaps(b)) now.Add((a, b));
                }
            }
            // No OnTriggerStay is sent for pairs that stay overlapping, while the engine sends it
            // every physics step.
            foreach (var p in now)
                if (!touching.Contains(p)) Send(p, "OnTriggerEnter");
            foreach (var p in touching)
                if (!now.Contains(p)) Send(p, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider, Collider) p, string message)
        {
            if (Live(p.Item1) && Live(p.Item2) || message == "OnTriggerExit")
            {
                Notify(p.Item1, p.Item2, message);
                Notify(p.Item2, p.Item1, message);
            }
        }
        static void Notify(Collider self, Collider other, string message)
        {
            if (!self) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var g in targets)
                foreach (var mb in g.GetComponents<MonoBehaviour>())
                    if (mb.isActiveAndEnabled) Engine.Call(mb, message, other);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance)
            => Linecast(origin, origin + dir.normalized * maxDistance, out hit);
        public static bool Linecast(Vector3 start, Vector3 end) => Linecast(start, end, out _);
        /// <summary>The nearest non-trigger collider box (turned with its transform) that the segment passes
        /// through; as in the engine, a collider that the segment starts inside is not hit.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) => Linecast(start, end, out hit, null);
        internal static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, Collider only)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            Vector3 d = end - start;
            foreach (Collider c in Engine.FindObjects(typeof(Collider)))
            {
                // Physics.Raycast and Linecast skip triggers here, while the engine's default
                // setting lets raycasts and linecasts hit triggers.
                if (!c.enabled || c.isTrigger && only == null || only != null && c != only) continue;
                // The segment in the collider's own frame, where its box is axis-aligned.
                var b = new Bounds(c.LocalCenter, c.LocalSize);
                Vector3 ls = c.transform.InverseTransformPoint(start), ld = c.transform.InverseTransformPoint(end) - ls;
                if (b.Contains(ls)) continue;
                float t0 = 0, t1 = 1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(ld[i]) < 1e-8f) { miss = ls[i] < b.min[i] || ls[i] > b.max[i]; continue; }
                    float u = (b.min[i] - ls[i]) / ld[i], v = (b.max[i] - ls[i]) / ld[i];
                    if (u > v) { float s = u; u = v; v = s; }
                    t0 = Math.Max(t0, u); t1 = Math.Min(t1, v);
                    miss = t0 > t1;
                }
                if (miss || t0 >= best) continue;
                best = t0;
                // normal stays zero here, where the engine gives the surface normal at the hit
                // point.
                hit = new RaycastHit { collider = c, point = start + d * t0, distance = d.magnitude * t0 };
            }
            return hit.collider != null;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its transform straight to the destination at its speed (no mesh).</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public float acceleration = 8;
        public float stoppingDistance;
        public float radius = 0.5f;
        public float height = 2;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public bool autoBraking = true;
        public int avoidancePriority = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType;
        public bool isStopped;
        Vector3 target;
        bool hasPath;
        NavMeshWalker walker;

        /// <summary>The set destination; with no path, the agent's own position, as in the engine.</summary>
        public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
        public bool hasPathNow => hasPath;
        /// <summary>
        /// Always false: SetDestination sets the path at once, where the engine can take later
        /// frames to compute it.
        /// </summary>
        public bool pathPending => false;
        public bool isOnNavMesh => true;
        public bool hasPath2 => hasPath;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0;
        public Vector3 velocity => hasPath && !isStopped && isActiveAndEnabled ? (target - transform.position).normalized * speed : Vector3.zero;
        public bool SetDestination(Vector3 p)
        {
            target = p;
            hasPath = true;
            if (walker == null)
            {
                walker = gameObject.GetComponent<NavMeshWalker>() ?? gameObject.AddComponent<NavMeshWalker>();
                walker.agent = this;
            }
            return true;
        }
        public void ResetPath() { hasPath = false; }
        public bool Warp(Vector3 p) { transform.position = p; return true; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        internal void Walk(float dt)
        {
            if (!hasPath || isStopped || !isActiveAndEnabled) return;
            Vector3 pos = transform.position, to = target - pos;
            if (to.magnitude <= Math.Max(stoppingDistance, 1e-3f)) return;
            if (updatePosition) transform.position = Vector3.MoveTowards(pos, target, speed * dt);
            // Turns to face the way at once, not at angularSpeed as the engine does. acceleration
            // also takes no part, so the agent moves at full speed from the first frame.
            if (updateRotation && new Vector3(to.x, 0, to.z).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
        }
    }

    /// <summary>The stand-in's own mover behind an agent.</summary>
    public class NavMeshWalker : MonoBehaviour
    {
        internal NavMeshAgent agent;
        void Update() { if (agent) agent.Walk(Time.deltaTime); }
    }

    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }
    public class NavMeshObstacle : Behaviour { public bool carving; }
}
