// Stand-in for Unity's physics queries (UnityEngine.Physics, Collider, BoxCollider, CharacterController,
// BoxCollider2D, RaycastHit): raycasts are tested against the world bounds of every active, enabled collider;
// after each FixedUpdate, overlapping bounds of a trigger and another collider send OnTriggerEnter/OnTriggerExit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        Collider col;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return col == null ? null : col.transform; } }
        internal RaycastHit(Collider c, Vector3 p, Vector3 n, float d) { col = c; point = p; normal = n; distance = d; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // Axis-aligned world box of the collider shape; subclasses give the local centre and half size.
        protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        protected virtual Vector3 LocalExtents { get { return new Vector3(0.5f, 0.5f, 0.5f); } }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 scale = t.lossyScale;
                Quaternion r = t.rotation;
                Vector3 e = Vector3.Scale(LocalExtents, scale);
                e = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
                // Extents of the rotated box: |R| * e.
                Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
                Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                Bounds b = new Bounds(t.position + r * Vector3.Scale(LocalCenter, scale), Vector3.zero);
                b.extents = ext;
                return b;
            }
        }

        internal static List<Collider> Active()
        {
            var list = new List<Collider>();
            foreach (Collider c in FindObjectsOfType(typeof(Collider)))
                if (c.enabled) list.Add(c);
            return list;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Vector3 LocalCenter { get { return center; } }
        protected override Vector3 LocalExtents { get { return size * 0.5f; } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        protected override Vector3 LocalCenter { get { return center; } }
        protected override Vector3 LocalExtents { get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); } }

        // Moves by the given offset; no collision response.
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            return CollisionFlags.None;
        }
    }

    /// <summary>
    /// Only None is defined here, while Unity's enum also has Sides, Above and Below, which Move
    /// reports on contact.
    /// </summary>
    public enum CollisionFlags { None = 0 }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Collider.Active())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                float d;
                Bounds b = c.bounds;
                // The ray is tested against the axis-aligned world box, so a rotated box or a
                // capsule is hit on its enclosing box, while Unity tests the collider's true
                // shape.
                if (!b.IntersectRay(ray, out d) || d > maxDistance || (found && d >= hitInfo.distance)) continue;
                Vector3 p = ray.GetPoint(d);
                hitInfo = new RaycastHit(c, p, FaceNormal(b, p), d);
                found = true;
            }
            return found;
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The plainest trigger detection (no Rigidbody needed): a pair of active colliders, one of them
        // a trigger, gets OnTriggerEnter(other) on both objects when their boxes start to overlap and
        // OnTriggerExit(other) when they stop.
        internal static void SendTriggers()
        {
            List<Collider> all = Collider.Active();
            all.Sort((a, b) => a.GetHashCode().CompareTo(b.GetHashCode()));
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && Overlap(all[i].bounds, all[j].bounds)) now.Add((all[i], all[j]));
            // Only enter and exit are sent here; Unity also sends OnTriggerStay on each physics
            // step for as long as the pair overlaps.
            foreach (var p in now) if (!touching.Contains(p)) SendPair(p, "OnTriggerEnter");
            foreach (var p in touching) if (!now.Contains(p) && p.Item1 && p.Item2) SendPair(p, "OnTriggerExit");
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center, e = a.extents + b.extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
        }

        static void SendPair((Collider, Collider) p, string message)
        {
            p.Item1.gameObject.SendMessage(message, p.Item2, SendMessageOptions.DontRequireReceiver);
            if (p.Item2) p.Item2.gameObject.SendMessage(message, p.Item1, SendMessageOptions.DontRequireReceiver);
        }

        // Normal of the box face nearest to a point on its surface.
        static Vector3 FaceNormal(Bounds b, Vector3 p)
        {
            Vector3 q = p - b.center, e = b.extents;
            float dx = e.x - Math.Abs(q.x), dy = e.y - Math.Abs(q.y), dz = e.z - Math.Abs(q.z);
            if (dx <= dy && dx <= dz) return new Vector3(Math.Sign(q.x), 0, 0);
            if (dy <= dz) return new Vector3(0, Math.Sign(q.y), 0);
            return new Vector3(0, 0, Math.Sign(q.z));
        }
    }
}
