// Stand-in for UnityEngine's colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, TerrainCollider, PolygonCollider2D): shapes kept as world bounds.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>
        /// A collider with no override of its own, such as TerrainCollider, gets a zero-size box at
        /// its position, while Unity's terrain collider bounds cover the terrain.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Vector3 ClosestPoint(Vector3 p) => bounds.ClosestPoint(p);
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Physics.CastAgainst(this, ray.origin, ray.direction, maxDistance, out hit);
        internal bool IsLive => this != null && enabled && gameObject != null && gameObject.activeInHierarchy;
        internal bool IsBody => attachedRigidbody != null || this is CharacterController;
        internal static float MaxAbs(Vector3 s) => Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        internal Bounds BoxBounds(Vector3 c, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Bounds b = new Bounds(transform.TransformPoint(c - h), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
            return b;
        }
        internal Bounds CapsuleBounds(Vector3 c, float r, float height, int direction)
        {
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float half = Math.Max(0f, height * 0.5f - r);
            Vector3 p1 = transform.TransformPoint(c + axis * half), p2 = transform.TransformPoint(c - axis * half);
            float wr = r * MaxAbs(transform.lossyScale);
            Bounds b = new Bounds(p1, Vector3.zero);
            b.Encapsulate(p2);
            b.Expand(wr * 2f);
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => BoxBounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius => radius * MaxAbs(transform.lossyScale);
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        public override Bounds bounds => CapsuleBounds(center, radius, height, direction);
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        /// <summary>
        /// The world box is built around the eight transformed corners of the mesh's local box, so
        /// under rotation it is looser than Unity's, which follows the mesh itself.
        /// </summary>
        public override Bounds bounds => sharedMesh != null ? BoxBounds(sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds;
    }

    public class TerrainCollider : Collider { }

    public class Collider2D : Behaviour { public bool isTrigger; }
    public class PolygonCollider2D : Collider2D { }
}
