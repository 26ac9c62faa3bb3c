// Stand-in for the Unity engine (UnityEngine): Collider2D and its shapes (box, circle, polygon, edge), with real world bounds, point tests, ray and circle tests from the transform. No contacts are simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The Rigidbody2D on this object or its nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>World-space box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 min;
                Vector2 max;
                WorldExtents(out min, out max);
                Vector3 center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, transform.position.z);
                return new Bounds(center, new Vector3(max.x - min.x, max.y - min.y, 0f));
            }
        }

        /// <summary>True when the world point lies inside the shape.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            return ContainsWorldPoint(point);
        }

        internal abstract void WorldExtents(out Vector2 a_Min, out Vector2 a_Max);
        internal abstract bool ContainsWorldPoint(Vector2 a_Point);

        /// <summary>The outline as world-space segments (closed for areas).</summary>
        internal abstract List<Vector2[]> WorldSegments();

        internal virtual Vector2 ClosestOutlinePoint(Vector2 a_Point)
        {
            Vector2 best = a_Point;
            float bestDistance = float.PositiveInfinity;
            foreach (Vector2[] segment in WorldSegments())
            {
                Vector2 candidate = Physics2D.ClosestOnSegment(a_Point, segment[0], segment[1]);
                float distance = (candidate - a_Point).sqrMagnitude;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = candidate;
                }
            }
            return best;
        }

        /// <summary>Ray against the outline: nearest crossing with distance and outward normal.</summary>
        internal virtual bool RaycastShape(Vector2 a_Origin, Vector2 a_Direction, float a_MaxDistance, out float r_Distance, out Vector2 r_Normal)
        {
            r_Distance = float.PositiveInfinity;
            r_Normal = Vector2.zero;
            bool hit = false;
            foreach (Vector2[] segment in WorldSegments())
            {
                float distance;
                if (Physics2D.RaySegment(a_Origin, a_Direction, segment[0], segment[1], out distance) && distance <= a_MaxDistance && distance < r_Distance)
                {
                    r_Distance = distance;
                    Vector2 edge = segment[1] - segment[0];
                    Vector2 normal = new Vector2(edge.y, -edge.x).normalized;
                    if (Vector2.Dot(normal, a_Direction) > 0f)
                    {
                        normal = -normal;
                    }
                    r_Normal = normal;
                    hit = true;
                }
            }
            return hit;
        }

        internal virtual bool OverlapsCircle(Vector2 a_Center, float a_Radius)
        {
            if (ContainsWorldPoint(a_Center))
            {
                return true;
            }
            return (ClosestOutlinePoint(a_Center) - a_Center).sqrMagnitude <= a_Radius * a_Radius;
        }

        internal static void ExtentsOf(IEnumerable<Vector2> a_Points, out Vector2 a_Min, out Vector2 a_Max)
        {
            a_Min = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
            a_Max = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
            foreach (Vector2 point in a_Points)
            {
                a_Min = Vector2.Min(a_Min, point);
                a_Max = Vector2.Max(a_Max, point);
            }
            if (float.IsPositiveInfinity(a_Min.x))
            {
                a_Min = a_Max = (Vector2)Vector3.zero;
            }
        }

        internal static List<Vector2[]> ClosedSegments(Vector2[] a_Points)
        {
            List<Vector2[]> segments = new List<Vector2[]>();
            for (int i = 0; i < a_Points.Length; ++i)
            {
                segments.Add(new Vector2[] { a_Points[i], a_Points[(i + 1) % a_Points.Length] });
            }
            return segments;
        }

        internal static bool InsidePolygon(Vector2[] a_Points, Vector2 a_Point)
        {
            bool inside = false;
            for (int i = 0, j = a_Points.Length - 1; i < a_Points.Length; j = i++)
            {
                Vector2 a = a_Points[i];
                Vector2 b = a_Points[j];
                if ((a.y > a_Point.y) != (b.y > a_Point.y)
                    && a_Point.x < (b.x - a.x) * (a_Point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// The box has no edgeRadius here, so its corners are always sharp and its bounds never
        /// grow, unlike Unity's BoxCollider2D, whose edgeRadius rounds the corners and widens the
        /// shape.
        /// </summary>
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>The four corners in world space (counter-clockwise from lower left).</summary>
        internal Vector2[] WorldCorners()
        {
            Matrix4x4 matrix = transform.localToWorldMatrix;
            Vector2 half = size * 0.5f;
            Vector2 o = offset;
            return new Vector2[]
            {
                matrix.MultiplyPoint3x4(new Vector3(o.x - half.x, o.y - half.y, 0f)),
                matrix.MultiplyPoint3x4(new Vector3(o.x + half.x, o.y - half.y, 0f)),
                matrix.MultiplyPoint3x4(new Vector3(o.x + half.x, o.y + half.y, 0f)),
                matrix.MultiplyPoint3x4(new Vector3(o.x - half.x, o.y + half.y, 0f)),
            };
        }

        internal override void WorldExtents(out Vector2 a_Min, out Vector2 a_Max)
        {
            ExtentsOf(WorldCorners(), out a_Min, out a_Max);
        }

        internal override bool ContainsWorldPoint(Vector2 a_Point)
        {
            return InsidePolygon(WorldCorners(), a_Point) || OnOutline(a_Point);
        }

        private bool OnOutline(Vector2 a_Point)
        {
            return (ClosestOutlinePoint(a_Point) - a_Point).sqrMagnitude < 1e-10f;
        }

        internal override List<Vector2[]> WorldSegments()
        {
            return ClosedSegments(WorldCorners());
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal Vector2 WorldCenter()
        {
            return transform.TransformPoint(offset);
        }

        /// <summary>The radius scaled by the larger of the x and y world scales.</summary>
        internal float WorldRadius()
        {
            Vector3 scale = transform.lossyScale;
            return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }

        internal override void WorldExtents(out Vector2 a_Min, out Vector2 a_Max)
        {
            Vector2 center = WorldCenter();
            float r = WorldRadius();
            a_Min = center - new Vector2(r, r);
            a_Max = center + new Vector2(r, r);
        }

        internal override bool ContainsWorldPoint(Vector2 a_Point)
        {
            float r = WorldRadius();
            return (a_Point - WorldCenter()).sqrMagnitude <= r * r;
        }

        internal override Vector2 ClosestOutlinePoint(Vector2 a_Point)
        {
            Vector2 center = WorldCenter();
            Vector2 direction = a_Point - center;
            if (direction.sqrMagnitude == 0f)
            {
                return center + new Vector2(WorldRadius(), 0f);
            }
            return center + direction.normalized * WorldRadius();
        }

        internal override List<Vector2[]> WorldSegments()
        {
            // An outline of 32 segments, only for generic queries (ray and circle tests are exact).
            List<Vector2[]> segments = new List<Vector2[]>();
            Vector2 center = WorldCenter();
            float r = WorldRadius();
            for (int i = 0; i < 32; ++i)
            {
                double a0 = Math.PI * 2 * i / 32;
                double a1 = Math.PI * 2 * (i + 1) / 32;
                segments.Add(new Vector2[]
                {
                    center + new Vector2((float)Math.Cos(a0), (float)Math.Sin(a0)) * r,
                    center + new Vector2((float)Math.Cos(a1), (float)Math.Sin(a1)) * r,
                });
            }
            return segments;
        }

        internal override bool RaycastShape(Vector2 a_Origin, Vector2 a_Direction, float a_MaxDistance, out float r_Distance, out Vector2 r_Normal)
        {
            r_Distance = float.PositiveInfinity;
            r_Normal = Vector2.zero;
            Vector2 center = WorldCenter();
            float r = WorldRadius();
            Vector2 m = a_Origin - center;
            float b = Vector2.Dot(m, a_Direction);
            float c = m.sqrMagnitude - r * r;
            if (c > 0f && b > 0f)
            {
                return false;
            }
            float discriminant = b * b - c;
            if (discriminant < 0f)
            {
                return false;
            }
            float t = -b - (float)Math.Sqrt(discriminant);
            if (t < 0f)
            {
                t = 0f;
            }
            if (t > a_MaxDistance)
            {
                return false;
            }
            r_Distance = t;
            r_Normal = (a_Origin + a_Direction * t - center).normalized;
            return true;
        }

        internal override bool OverlapsCircle(Vector2 a_Center, float a_Radius)
        {
            float sum = WorldRadius() + a_Radius;
            return (a_Center - WorldCenter()).sqrMagnitude <= sum * sum;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        /// <summary>
        /// The paths stay fixed at this one square, because the stub has no points, pathCount or
        /// SetPath to change them, unlike Unity's PolygonCollider2D, where those members replace
        /// the outline.
        /// </summary>
        private List<Vector2[]> m_Paths = new List<Vector2[]>
        {
            new Vector2[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        private List<Vector2[]> WorldPaths()
        {
            Matrix4x4 matrix = transform.localToWorldMatrix;
            List<Vector2[]> paths = new List<Vector2[]>();
            foreach (Vector2[] path in m_Paths)
            {
                Vector2[] world = new Vector2[path.Length];
                for (int i = 0; i < path.Length; ++i)
                {
                    world[i] = matrix.MultiplyPoint3x4(path[i] + offset);
                }
                paths.Add(world);
            }
            return paths;
        }

        internal override void WorldExtents(out Vector2 a_Min, out Vector2 a_Max)
        {
            List<Vector2> all = new List<Vector2>();
            foreach (Vector2[] path in WorldPaths())
            {
                all.AddRange(path);
            }
            ExtentsOf(all, out a_Min, out a_Max);
        }

        internal override bool ContainsWorldPoint(Vector2 a_Point)
        {
            bool inside = false;
            foreach (Vector2[] path in WorldPaths())
            {
                if (path.Length >= 3 && InsidePolygon(path, a_Point))
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        internal override List<Vector2[]> WorldSegments()
        {
            List<Vector2[]> segments = new List<Vector2[]>();
            foreach (Vector2[] path in WorldPaths())
            {
                if (path.Length >= 2)
                {
                    segments.AddRange(ClosedSegments(path));
                }
            }
            return segments;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        /// <summary>
        /// The line stays fixed at these two points, because the stub has no points property to
        /// change them, unlike Unity's EdgeCollider2D, where setting points replaces the line.
        /// </summary>
        private Vector2[] m_Points = new Vector2[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public float edgeRadius { get; set; }

        private Vector2[] WorldPoints()
        {
            Matrix4x4 matrix = transform.localToWorldMatrix;
            Vector2[] world = new Vector2[m_Points.Length];
            for (int i = 0; i < m_Points.Length; ++i)
            {
                world[i] = matrix.MultiplyPoint3x4(m_Points[i] + offset);
            }
            return world;
        }

        internal override void WorldExtents(out Vector2 a_Min, out Vector2 a_Max)
        {
            ExtentsOf(WorldPoints(), out a_Min, out a_Max);
            a_Min -= new Vector2(edgeRadius, edgeRadius);
            a_Max += new Vector2(edgeRadius, edgeRadius);
        }

        /// <summary>A line has no inside: only points within edgeRadius of it count.</summary>
        internal override bool ContainsWorldPoint(Vector2 a_Point)
        {
            if (edgeRadius <= 0f)
            {
                return false;
            }
            return (ClosestOutlinePoint(a_Point) - a_Point).sqrMagnitude <= edgeRadius * edgeRadius;
        }

        internal override List<Vector2[]> WorldSegments()
        {
            Vector2[] world = WorldPoints();
            List<Vector2[]> segments = new List<Vector2[]>();
            for (int i = 0; i + 1 < world.Length; ++i)
            {
                segments.Add(new Vector2[] { world[i], world[i + 1] });
            }
            return segments;
        }

        internal override bool OverlapsCircle(Vector2 a_Center, float a_Radius)
        {
            float reach = a_Radius + edgeRadius;
            return (ClosestOutlinePoint(a_Center) - a_Center).sqrMagnitude <= reach * reach;
        }
    }
}
