// Stand-in for Unity's physics, plainly (Unity engine, not available here): colliders are
// world-space axis-aligned boxes (rotation ignored); pairs that overlap where one is a trigger get
// OnTriggerEnter once, OnTriggerStay each frame and OnTriggerExit, on both objects.
// CharacterController.Move keeps to the ground at y = 0.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal override bool IsEnabled
        {
            get { return m_Enabled; }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 LocalExtents
        {
            get { return Vector3.zero; }
        }

        internal Bounds WorldBounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 e = Vector3.Scale(LocalExtents, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(LocalCenter), e);
            }
        }
    }

    internal struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 extents)
        {
            this.center = center;
            this.extents = extents;
        }

        public bool Intersects(Bounds o)
        {
            return Mathf.Abs(center.x - o.center.x) < extents.x + o.extents.x
                && Mathf.Abs(center.y - o.center.y) < extents.y + o.extents.y
                && Mathf.Abs(center.z - o.center.z) < extents.z + o.extents.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            get { return size * 0.5f; }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            // A sphere is tested as its box, unlike Unity's true sphere: radius-0.5 spheres at
            // (0,0,0) and (0.9,0.9,0) meet here, though their centres are about 1.27 apart.
            get { return new Vector3(radius, radius, radius); }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        public bool isGrounded { get; private set; }

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            get { return new Vector3(radius, height / 2, radius); }
        }

        /// <summary>
        /// Unlike Unity, other colliders don't stop the motion and no CollisionFlags come back:
        /// from y = 0.2, a move of (0,-0.5,0) ends at y = 0 with isGrounded true.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded)
                p.y = 0;
            transform.position = p;
        }
    }

    internal static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        internal static void Simulate()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is Collider col && col.enabled && !col.m_Destroyed)
                        colliders.Add(col);
                }
            }
            var bounds = colliders.ConvertAll(c => c.WorldBounds);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // No Rigidbody is needed for trigger messages here, unlike Unity.
                    if ((a.isTrigger || b.isTrigger) && a.m_GameObject != b.m_GameObject && bounds[i].Intersects(bounds[j]))
                        now.Add((a, b));
                }
            }
            foreach (var (a, b) in now)
            {
                string message = s_Contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.SendTrigger(a.m_GameObject, message, b);
                Engine.SendTrigger(b.m_GameObject, message, a);
            }
            foreach (var (a, b) in s_Contacts)
            {
                if (!now.Contains((a, b)) && IsLive(a) && IsLive(b))
                {
                    Engine.SendTrigger(a.m_GameObject, "OnTriggerExit", b);
                    Engine.SendTrigger(b.m_GameObject, "OnTriggerExit", a);
                }
            }
            s_Contacts.Clear();
            s_Contacts.UnionWith(now);
        }

        static bool IsLive(Collider c)
        {
            return !c.m_Destroyed && c.enabled && c.m_GameObject.activeInHierarchy;
        }
    }
}
