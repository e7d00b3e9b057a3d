// Stand-in for the Unity engine: 2D colliders, Physics2D.OverlapPoint and trigger/collision messages between overlapping boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual bool Contains(Vector2 p) => Mathf.Abs(p.x - Center.x) <= HalfSize.x && Mathf.Abs(p.y - Center.y) <= HalfSize.y;
        public Bounds bounds => new Bounds(new Vector3(Center.x, Center.y, transform.position.z), new Vector3(HalfSize.x * 2f, HalfSize.y * 2f, 0f));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        float WorldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
        internal override Vector2 HalfSize => new Vector2(WorldRadius, WorldRadius);
        internal override bool Contains(Vector2 p) => (p - Center).sqrMagnitude <= WorldRadius * WorldRadius;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Live() => EngineHost.components.OfType<Collider2D>()
            .Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToList();

        // The collider under the point; of several, the one with the lowest z.
        public static Collider2D OverlapPoint(Vector2 point) =>
            Live().Where(c => c.Contains(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();

        /// <summary>
        /// Every shape is tested as an unrotated box, so two circles touching only at their box
        /// corners report contact here, which Unity, testing the real shapes, does not.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.Center - b.Center, ha = a.HalfSize, hb = b.HalfSize;
            return Mathf.Abs(d.x) <= ha.x + hb.x && Mathf.Abs(d.y) <= ha.y + hb.y;
        }

        // Once a frame: enter, stay and exit messages for pairs of overlapping colliders on different objects.
        internal static void Simulate()
        {
            // Any two overlapping colliders report here with no rigidbody involved; Unity reports
            // a pair only when at least one of them has a Rigidbody2D.
            List<Collider2D> live = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].gameObject != live[j].gameObject && Overlap(live[i], live[j])) now.Add((live[i], live[j]));
            HashSet<(Collider2D, Collider2D)> before = contacts;
            contacts = now;
            foreach (var pair in now) Raise(pair.Item1, pair.Item2, before.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in before) if (!now.Contains(pair)) Raise(pair.Item1, pair.Item2, "Exit");
        }

        static void Raise(Collider2D a, Collider2D b, string kind)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Tell(a, b, trigger ? "OnTrigger" + kind + "2D" : "OnCollision" + kind + "2D", trigger);
            Tell(b, a, trigger ? "OnTrigger" + kind + "2D" : "OnCollision" + kind + "2D", trigger);
        }

        static void Tell(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self.destroyed) return;
            object arg = trigger ? other : new Collision2D { collider = other, otherCollider = self };
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour s && !s.destroyed) Messages.Send(s, message, arg, true);
        }
    }
}
