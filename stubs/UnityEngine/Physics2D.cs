// Stand-in for Unity's engine (UnityEngine): 2D colliders and the Rigidbody2D marker. Circles meet
// exactly; boxes and polygons by their world bounding boxes. The layer collision matrix is read from
// the project's settings, as Unity reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Empty here, so nothing moves under gravity or forces as in Unity; it only marks which
    /// objects take part in trigger tests.
    /// </summary>
    public class Rigidbody2D : Component { }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public abstract Bounds bounds { get; }

        internal virtual bool Contains(Vector2 p)
        {
            Bounds b = bounds;
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }

        internal bool Overlaps(Collider2D o)
        {
            if (o is CircleCollider2D c) return c.Touches(bounds, this is CircleCollider2D);
            if (this is CircleCollider2D me) return me.Touches(o.bounds, false);
            Bounds a = bounds, b = o.bounds;
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        protected Bounds Box(params Vector2[] local)
        {
            var w = local.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToList();
            Vector2 min = new Vector2(w.Min(p => p.x), w.Min(p => p.y)), max = new Vector2(w.Max(p => p.x), w.Max(p => p.y));
            return new Bounds((min + max) / 2, max - min);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        Vector2 Center => transform.TransformPoint(offset);
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        public override Bounds bounds => new Bounds(Center, Vector2.one * WorldRadius * 2);
        internal override bool Contains(Vector2 p) => Vector2.Distance(p, Center) <= WorldRadius;

        // Against another circle (its bounds given) exactly, else against a bounding box.
        internal bool Touches(Bounds b, bool circle)
        {
            if (circle) return Vector2.Distance(b.center, Center) <= b.size.x / 2 + WorldRadius;
            Vector2 c = Center;
            Vector2 near = new Vector2(Mathf.Clamp(c.x, b.min.x, b.max.x), Mathf.Clamp(c.y, b.min.y, b.max.y));
            return Vector2.Distance(near, c) <= WorldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds => Box(size / 2, -size / 2, new Vector2(size.x, -size.y) / 2, new Vector2(-size.x, size.y) / 2);
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        public override Bounds bounds => Box(points);
        internal override Object Copy() { var c = (PolygonCollider2D)base.Copy(); c.points = (Vector2[])points.Clone(); return c; }
    }

    // The project's Physics 2D layer collision matrix: ProjectSettings/Physics2DSettings.txt beside
    // Resources, one pair of layers that ignore each other a line ("8 0"); '#' starts a comment.
    internal static class Physics2DSettings
    {
        static HashSet<(int, int)> ignored;

        internal static bool Ignores(int a, int b)
        {
            if (ignored == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Physics2DSettings.txt");
                ignored = new HashSet<(int, int)>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file).Select(l => l.Split('#')[0].Trim()).Where(l => l != ""))
                    {
                        int[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                        ignored.Add((p[0], p[1]));
                        ignored.Add((p[1], p[0]));
                    }
            }
            return ignored.Contains((a, b));
        }
    }
}
