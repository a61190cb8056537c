// Stands in for the Unity engine's 2D physics: axis-aligned box colliders, trigger or solid, bodies
// that move by velocity and gravity, solid body-less colliders that push bodies out, trigger enter
// messages, and the overlap and line queries the scripts make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A box collider around its object's position, its size scaled with the object.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 center => transform.position;
        internal Vector2 half => new Vector2(Mathf.Abs(size.x * transform.lossyScale.x), Mathf.Abs(size.y * transform.lossyScale.y)) / 2;

        internal float DistanceTo(Vector2 point)
        {
            float dx = MathF.Max(Mathf.Abs(point.x - center.x) - half.x, 0);
            float dy = MathF.Max(Mathf.Abs(point.y - center.y) - half.y, 0);
            return MathF.Sqrt(dx * dx + dy * dy);
        }

        // Boxes that only touch do not overlap.
        internal bool Overlaps(Vector2 otherCenter, Vector2 otherHalf) =>
            Mathf.Abs(center.x - otherCenter.x) < half.x + otherHalf.x && Mathf.Abs(center.y - otherCenter.y) < half.y + otherHalf.y;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force) => velocity += force / mass * Time.deltaTime;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        const float gravity = -9.81f;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new();

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Host.Live().Where(go => (layerMask & 1 << go.layer) != 0).SelectMany(go => go.components.OfType<Collider2D>());

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => c.DistanceTo(point) <= radius).ToArray();

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) =>
            Colliders(layerMask).FirstOrDefault(c => c.Overlaps(point, size / 2));

        // The nearest collider that the segment from start to end crosses or starts in.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            float nearest = float.MaxValue;
            Collider2D hit = null;
            foreach (var c in Colliders(layerMask))
            {
                float enter = 0, exit = 1;
                foreach (var (s, dd, lo, hi) in new[] { (start.x, d.x, c.center.x - c.half.x, c.center.x + c.half.x), (start.y, d.y, c.center.y - c.half.y, c.center.y + c.half.y) })
                {
                    if (dd == 0) { if (s < lo || s > hi) exit = -1; continue; }
                    float t1 = (lo - s) / dd, t2 = (hi - s) / dd;
                    enter = MathF.Max(enter, MathF.Min(t1, t2));
                    exit = MathF.Min(exit, MathF.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest) { nearest = enter; hit = c; }
            }
            return new RaycastHit2D { collider = hit };
        }

        internal static void Clear() => touching.Clear();

        // One step a frame: bodies fall and move, solid body-less colliders push them out (a floor or
        // ceiling stops their vertical speed), then newly overlapping pairs with a trigger get the message.
        internal static void Step()
        {
            var colliders = Colliders(~0).ToList();
            var walls = colliders.Where(c => !c.isTrigger && !c.GetComponent<Rigidbody2D>()).ToList();
            foreach (var body in Host.Live().Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b).ToList())
            {
                body.velocity.y += gravity * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (var own in body.gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger))
                    foreach (var wall in walls.Where(w => own.Overlaps(w.center, w.half)))
                        PushOut(body, own, wall);
            }
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (!a.Overlaps(b.center, b.half)) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        Host.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Host.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D wall)
        {
            Vector2 gap = own.center - wall.center;
            float px = own.half.x + wall.half.x - Mathf.Abs(gap.x);
            float py = own.half.y + wall.half.y - Mathf.Abs(gap.y);
            // A side push keeps the x speed, so a body can press into a wall.
            if (px < py)
            {
                body.transform.position += new Vector3(MathF.Sign(gap.x) * px, 0);
                return;
            }
            body.transform.position += new Vector3(0, MathF.Sign(gap.y) * py);
            if (body.velocity.y * gap.y < 0) body.velocity.y = 0;
        }
    }
}
