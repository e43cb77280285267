// Stand-in for Unity's 2D physics: not Unity. No gravity and no collision response: each fixed step
// moves the bodies and sends OnTriggerEnter2D/OnTriggerExit2D to both sides when the boxes of enabled
// colliders start or stop overlapping (one of them a trigger, one with a body).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag, mass = 1;
        Vector2 force;

        public void AddForce(Vector2 f) => force += f;
        public void AddRelativeForce(Vector2 f)
        {
            float a = transform.eulerAngles.z * Mathf.Deg2Rad;
            AddForce(new Vector2(f.x * System.MathF.Cos(a) - f.y * System.MathF.Sin(a), f.x * System.MathF.Sin(a) + f.y * System.MathF.Cos(a)));
        }
        public void MoveRotation(float angle) => transform.eulerAngles = new Vector3(0, 0, angle);
        internal void Step(float dt)
        {
            velocity = (velocity + force * (dt / mass)) * (1 / (1 + drag * dt));
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// The box is used as given, centred on the transform, whereas Unity scales a collider with
        /// its transform's scale.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        internal bool Touches(Vector2 p, float r)
        {
            Vector2 c = transform.position;
            float dx = System.MathF.Max(0, Mathf.Abs(p.x - c.x) - size.x / 2), dy = System.MathF.Max(0, Mathf.Abs(p.y - c.y) - size.y / 2);
            return dx * dx + dy * dy <= r * r;
        }
    }
    public class BoxCollider2D : Collider2D { }
    /// <summary>
    /// The collider is tested as a box of the inherited size, with no points of its own, whereas a
    /// polygon collider in Unity uses its outline.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public static class Physics2D
    {
        internal static readonly List<(Collider2D, Collider2D)> overlaps = new();

        static Collider2D[] Colliders() => Engine.All<Collider2D>().Where(c => c.enabled).ToArray();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Touches(point, radius)).ToArray();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Engine.All<Rigidbody2D>()) body.Step(dt);
            Collider2D[] all = Colliders();
            var now = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    Vector2 d = a.transform.position - b.transform.position;
                    if ((a.isTrigger || b.isTrigger) && (ra || rb) && a.gameObject != b.gameObject
                        && Mathf.Abs(d.x) < (a.size.x + b.size.x) / 2 && Mathf.Abs(d.y) < (a.size.y + b.size.y) / 2)
                        now.Add((a, b));
                }
            var before = overlaps.ToArray();
            overlaps.Clear();
            overlaps.AddRange(now);
            foreach (var (a, b) in now.Where(p => !before.Any(q => Same(p, q))))
            {
                Engine.SendObject(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendObject(b.gameObject, "OnTriggerEnter2D", a);
            }
            // A collider that was destroyed or switched off leaves without a message.
            foreach (var (a, b) in before.Where(p => !now.Any(q => Same(p, q)) && all.Contains(p.Item1) && all.Contains(p.Item2)))
            {
                Engine.SendObject(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendObject(b.gameObject, "OnTriggerExit2D", a);
            }
        }
        static bool Same((Collider2D, Collider2D) p, (Collider2D, Collider2D) q) => ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2);
    }
}
