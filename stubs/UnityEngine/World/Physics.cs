// Stand-in for UnityEngine physics kept plain: Physics queries against collider bounds, Rigidbody integration, CharacterController, trigger/collision messages per fixed step (no trigger stay while its bodies sleep at rest).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        /// <summary>
        /// impulse is never filled in by this stub and stays zero, whereas Unity reports the total
        /// impulse applied to resolve the contact.
        /// </summary>
        public Vector3 relativeVelocity, impulse;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic, detectCollisions = true;
        public RigidbodyConstraints constraints;
        internal Vector3? _movePosition;
        internal Quaternion? _moveRotation;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) { _movePosition = p; }
        public void MoveRotation(Quaternion r) { _moveRotation = r; }
        public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
        /// <summary>
        /// The velocity changes at once, so reading velocity right after this call already shows
        /// the force; Unity gathers forces and applies them only at the next physics step.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += f * (dt / mass); break;
                case ForceMode.Acceleration: velocity += f * dt; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// This only zeroes both velocities and does not mark the body asleep, so IsSleeping still
        /// waits for two unmoved steps; Unity puts the body to sleep straight away.
        /// </summary>
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        // A body not moved over its last two steps sleeps, as the engine's do, until it moves again.
        internal Vector3 _restPosition;
        internal int _stepsAtRest;
        internal bool IsSleeping => _stepsAtRest >= 2;

        internal void Step(float dt)
        {
            if (_movePosition.HasValue) { transform.position = _movePosition.Value; _movePosition = null; }
            if (_moveRotation.HasValue) { transform.rotation = _moveRotation.Value; _moveRotation = null; }
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= 1f / (1f + drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            transform.position += velocity * dt;
            // Angular motion is skipped only when all three rotation axes are frozen; a single
            // FreezeRotationX, Y or Z flag is ignored here, whereas Unity locks each frozen axis
            // on its own.
            if (angularVelocity.sqrMagnitude > 1e-12f && (constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            angularVelocity *= 1f / (1f + angularDrag * dt);
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2f, radius = 0.5f, slopeLimit = 45f, stepOffset = 0.3f, skinWidth = 0.08f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        public override Bounds bounds => CapsuleBounds(center, radius, height, 1);

        // Moves by motion; a downward ray from the foot finds ground to stand on (and steps up to it), which makes it grounded.
        public CollisionFlags Move(Vector3 motion)
        {
            if (!IsLive) { Debug.LogError("CharacterController.Move called on inactive controller"); return CollisionFlags.None; }
            Vector3 start = transform.position;
            // Horizontal motion is applied with no collision test, so walls never block it, Sides
            // and Above are never set, and slopeLimit and skinWidth are never read; Unity's
            // controller slides along colliders and refuses slopes steeper than slopeLimit.
            Vector3 pos = start + new Vector3(motion.x, 0f, motion.z);
            float footOffset = center.y * transform.lossyScale.y - (height * 0.5f) * Math.Abs(transform.lossyScale.y);
            float lift = stepOffset + radius;
            CollisionFlags flags = CollisionFlags.None;
            bool grounded = false;
            if (motion.y <= 0f)
            {
                Vector3 from = new Vector3(pos.x, pos.y + footOffset + lift, pos.z);
                float reach = lift + (-motion.y) + 0.01f;
                if (Physics.RaycastIgnoring(transform, from, Vector3.down, reach, out RaycastHit hit))
                {
                    pos.y = hit.point.y - footOffset;
                    grounded = true;
                    flags |= CollisionFlags.Below;
                }
                else pos.y += motion.y;
            }
            else pos.y += motion.y;
            transform.position = pos;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? (pos - start) / dt : Vector3.zero;
            isGrounded = grounded;
            collisionFlags = flags;
            return flags;
        }
    }

    public struct PhysicsScene
    {
        // One physics world here, already stepped by the frame loop each fixed step.
        public bool Simulate(float step) => true;
        public bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Physics.Raycast(origin, direction, out hit, maxDistance, layerMask, q);
    }

    public static class PhysicsSceneExtensions
    {
        /// <summary>
        /// Every scene gets the same default world here, whereas in Unity a scene loaded with its
        /// own local physics mode has a separate PhysicsScene.
        /// </summary>
        public static PhysicsScene GetPhysicsScene(this SceneManagement.Scene scene) => new PhysicsScene();
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;
        static readonly HashSet<(Collider, Collider)> _ignored = new HashSet<(Collider, Collider)>();

        internal static void Reset() { gravity = new Vector3(0f, -9.81f, 0f); queriesHitTriggers = true; _ignored.Clear(); _contacts.Clear(); }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { _ignored.Add((a, b)); _ignored.Add((b, a)); } else { _ignored.Remove((a, b)); _ignored.Remove((b, a)); }
        }
        static bool Ignored(Collider a, Collider b) => _ignored.Count > 0 && _ignored.Contains((a, b));

        static bool Hits(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (!c.IsLive || ((1 << c.gameObject.layer) & layerMask) == 0) return false;
            if (c.isTrigger) return q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            return true;
        }

        // Ray against one collider's shape (spheres exact, other shapes by their bounds); a ray starting inside does not hit.
        internal static bool CastAgainst(Collider c, Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit, float radius = 0f)
        {
            hit = default;
            dir = dir.normalized;
            if (dir == Vector3.zero) return false;
            float dist; Vector3 normal;
            if (c is SphereCollider s)
            {
                Vector3 m = origin - s.WorldCenter; float r = s.WorldRadius + radius;
                float b = Vector3.Dot(m, dir), cc = Vector3.Dot(m, m) - r * r;
                if (cc <= 0f) return false;
                float disc = b * b - cc;
                if (b > 0f || disc < 0f) return false;
                dist = -b - (float)Math.Sqrt(disc);
                normal = (origin + dir * dist - s.WorldCenter).normalized;
                if (dist > maxDistance) return false;
                hit = new RaycastHit { point = s.WorldCenter + normal * s.WorldRadius, normal = normal, distance = dist, collider = c };
                return true;
            }
            else
            {
                Bounds bb = c.bounds; Vector3 mn = bb.min - Vector3.one * radius, mx = bb.max + Vector3.one * radius;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-9f) { if (origin[i] < mn[i] || origin[i] > mx[i]) return false; continue; }
                    float t1 = (mn[i] - origin[i]) / dir[i], t2 = (mx[i] - origin[i]) / dir[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return false;
                }
                if (axis < 0 || tmin < 0f) return false;
                dist = tmin;
                normal = Vector3.zero; normal[axis] = dir[axis] > 0 ? -1f : 1f;
            }
            if (dist > maxDistance) return false;
            hit = new RaycastHit { point = origin + dir * dist - normal * radius, normal = normal, distance = dist, collider = c };
            return true;
        }

        static Collider[] Live() => Object.FindObjectsOfType<Collider>();

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var l = new List<RaycastHit>();
            foreach (var c in Live())
                if (Hits(c, layerMask, q) && CastAgainst(c, origin, direction, maxDistance, out RaycastHit h)) l.Add(h);
            return l.ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, q);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default; bool any = false;
            foreach (var h in RaycastAll(origin, direction, maxDistance, layerMask, q))
                if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
            return any;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(origin, direction, out _, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask, q);
        // A sphere swept along the ray: shapes grown by the radius (bounds-based like the rays); shapes it starts inside are not hit.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var l = new List<RaycastHit>();
            foreach (var c in Live())
                if (Hits(c, layerMask, q) && CastAgainst(c, origin, direction, maxDistance, out RaycastHit h, radius)) l.Add(h);
            return l.ToArray();
        }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default; bool any = false;
            foreach (var h in SphereCastAll(origin, radius, direction, maxDistance, layerMask, q))
                if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
            return any;
        }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, out _, (end - start).magnitude, layerMask, q);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, q);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var l = new List<Collider>();
            foreach (var c in Live())
                if (Hits(c, layerMask, q) && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) l.Add(c);
            return l.ToArray();
        }

        // Nearest solid hit below, skipping the mover's own colliders (a CharacterController's ground probe).
        internal static bool RaycastIgnoring(Transform self, Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = default; bool any = false;
            foreach (var c in Live())
            {
                if (c.isTrigger || !c.IsLive || c.transform.IsChildOf(self)) continue;
                if (CastAgainst(c, origin, dir, maxDistance, out RaycastHit h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }

        // ---- the fixed step: called by the frame loop once per fixed step after FixedUpdate ----
        static Dictionary<(Collider, Collider), bool> _contacts = new Dictionary<(Collider, Collider), bool>();

        public static void Internal_FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
                if (rb != null && rb.gameObject.activeInHierarchy)
                {
                    rb.Step(dt); Resolve(rb);
                    rb._stepsAtRest = rb.transform.position == rb._restPosition ? rb._stepsAtRest + 1 : 0;
                    rb._restPosition = rb.transform.position;
                }

            var live = new List<Collider>();
            foreach (var c in Live()) if (c.IsLive) live.Add(c);
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
                    if (ra != null && ra == rbb) continue;
                    if (Ignored(a, b) || !Overlap(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger) { if (!a.IsBody && !b.IsBody) continue; }
                    else if (!IsDynamic(ra) && !IsDynamic(rbb)) continue;
                    now[(a, b)] = trigger;
                }
            var previous = _contacts;
            _contacts = now;
            foreach (var kv in now)
            {
                bool stay = previous.ContainsKey(kv.Key) || previous.ContainsKey((kv.Key.Item2, kv.Key.Item1));
                if (stay && kv.Value && Sleeps(kv.Key.Item1) && Sleeps(kv.Key.Item2)) continue; // a sleeping pair reports no stay
                Notify(kv.Key.Item1, kv.Key.Item2, kv.Value, stay ? "Stay" : "Enter");
            }
            foreach (var kv in previous)
                if (!now.ContainsKey(kv.Key) && !now.ContainsKey((kv.Key.Item2, kv.Key.Item1)) && kv.Key.Item1.IsLive && kv.Key.Item2.IsLive)
                    Notify(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit");
        }

        static bool IsDynamic(Rigidbody r) => r != null && !r.isKinematic;

        // A character controller never sleeps; a collider with no body of its own sleeps with its partner.
        static bool Sleeps(Collider c) => !(c is CharacterController) && (c.attachedRigidbody == null || c.attachedRigidbody.IsSleeping);

        // Colliders overlap where they share volume; ones that only touch do not.
        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                float r = sa.WorldRadius + sb.WorldRadius;
                return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude < r * r;
            }
            if (a is SphereCollider s1) return (b.bounds.ClosestPoint(s1.WorldCenter) - s1.WorldCenter).sqrMagnitude < s1.WorldRadius * s1.WorldRadius;
            if (b is SphereCollider s2) return (a.bounds.ClosestPoint(s2.WorldCenter) - s2.WorldCenter).sqrMagnitude < s2.WorldRadius * s2.WorldRadius;
            Bounds ba = a.bounds, bb = b.bounds;
            for (int i = 0; i < 3; i++)
                if (ba.min[i] >= bb.max[i] || ba.max[i] <= bb.min[i]) return false;
            return true;
        }

        // Pushes a dynamic body's solid colliders out of other solid colliders along the shallowest axis.
        static void Resolve(Rigidbody rb)
        {
            if (rb.isKinematic || !rb.detectCollisions) return;
            var all = Live();
            foreach (var own in rb.GetComponentsInChildren<Collider>())
            {
                if (!own.IsLive || own.isTrigger || own.attachedRigidbody != rb) continue;
                foreach (var other in all)
                {
                    if (other == own || other.isTrigger || !other.IsLive || other.attachedRigidbody == rb || Ignored(own, other)) continue;
                    Bounds a = own.bounds, b = other.bounds;
                    if (!a.Intersects(b)) continue;
                    Vector3 push = Vector3.zero; float best = float.PositiveInfinity;
                    for (int i = 0; i < 3; i++)
                    {
                        float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                        if (up < best) { best = up; push = Vector3.zero; push[i] = up; }
                        if (down < best) { best = down; push = Vector3.zero; push[i] = -down; }
                    }
                    if (best <= 0f) continue;
                    rb.transform.position += push;
                    Vector3 v = rb.velocity;
                    for (int i = 0; i < 3; i++) if (push[i] != 0f && Math.Sign(v[i]) == -Math.Sign(push[i])) v[i] = 0f;
                    rb.velocity = v;
                }
            }
        }

        static void Notify(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                SendTo(a, "OnTrigger" + phase, b);
                if (b.IsLive && a.IsLive) SendTo(b, "OnTrigger" + phase, a);
            }
            else
            {
                SendTo(a, "OnCollision" + phase, MakeCollision(a, b));
                if (b.IsLive && a.IsLive) SendTo(b, "OnCollision" + phase, MakeCollision(b, a));
            }
        }

        static Collision MakeCollision(Collider self, Collider other)
        {
            Vector3 p = other.ClosestPoint(self.bounds.center);
            Vector3 n = self.bounds.center - p;
            n = n == Vector3.zero ? Vector3.up : n.normalized;
            Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            // Each Collision carries exactly one contact point, taken from the other collider's
            // closest point to this one's bounds centre; Unity can report several contact points
            // per collision.
            return new Collision
            {
                collider = other,
                contacts = new[] { new ContactPoint { point = p, normal = n, thisCollider = self, otherCollider = other } },
                relativeVelocity = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero)
            };
        }

        // Sends a physics message to the MonoBehaviours of the collider's object (and of its rigidbody's object), as Unity does, disabled ones included.
        static void SendTo(Collider target, string message, object arg)
        {
            if (!target.IsLive) return;
            Send(target.gameObject, message, arg);
            Rigidbody rb = target.attachedRigidbody;
            if (rb != null && rb.gameObject != target.gameObject) Send(rb.gameObject, message, arg);
        }

        static void Send(GameObject go, string message, object arg) => Engine.SendMessage(go, message, arg);
    }
}
