// Stand-in for the Unity engine (UnityEngine): Physics2D queries (point, circle and ray tests against the shapes of active enabled colliders, layer masks respected), and RaycastHit2D, Collision2D, Physics (3D gravity only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private Collider2D m_Collider;

        internal RaycastHit2D(Collider2D a_Collider, Vector2 a_Point, Vector2 a_Normal, float a_Distance, float a_Fraction)
        {
            // a_Point and a_Fraction are dropped, and this struct has no point or fraction
            // members. Unity's RaycastHit2D exposes both, along with the hit's rigidbody and
            // transform.
            m_Collider = a_Collider;
            normal = a_Normal;
            distance = a_Distance;
        }

        public Collider2D collider { get { return m_Collider; } }
        public Vector2 normal { get; set; }
        public float distance { get; set; }

        /// <summary>True when something was hit.</summary>
        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.m_Collider != null;
        }
    }

    /// <summary>What a collision message carries; nothing makes them here but the host, which builds them with the constructor.</summary>
    public class Collision2D
    {
        public Collision2D()
        {
        }

        /// <summary>The other collider.</summary>
        public Collider2D collider { get; set; }

        public Vector2 relativeVelocity { get; set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool autoSimulation { get; set; } = true;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        /// <summary>Active, enabled colliders whose body (if any) is simulated.</summary>
        internal static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (collider == null || !collider.isActiveAndEnabled)
                {
                    continue;
                }
                Rigidbody2D body = collider.attachedRigidbody;
                if (body != null && !body.simulated)
                {
                    continue;
                }
                result.Add(collider);
            }
            return result;
        }

        /// <summary>Colliders a query may report: layer in the mask, z in [minDepth, maxDepth], triggers only when queriesHitTriggers; lowest z first.</summary>
        private static List<Collider2D> Candidates(int a_LayerMask, float a_MinDepth, float a_MaxDepth)
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (Collider2D collider in ActiveColliders())
            {
                if ((a_LayerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (collider.isTrigger && !queriesHitTriggers)
                {
                    continue;
                }
                float z = collider.transform.position.z;
                if (z < a_MinDepth || z > a_MaxDepth)
                {
                    continue;
                }
                result.Add(collider);
            }
            // A stable sort by z keeps scene order among equal depths.
            List<KeyValuePair<int, Collider2D>> indexed = new List<KeyValuePair<int, Collider2D>>();
            for (int i = 0; i < result.Count; ++i)
            {
                indexed.Add(new KeyValuePair<int, Collider2D>(i, result[i]));
            }
            indexed.Sort((a, b) =>
            {
                int byDepth = a.Value.transform.position.z.CompareTo(b.Value.transform.position.z);
                return byDepth != 0 ? byDepth : a.Key.CompareTo(b.Key);
            });
            return indexed.ConvertAll(pair => pair.Value);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            foreach (Collider2D collider in Candidates(layerMask, minDepth, maxDepth))
            {
                if (collider.ContainsWorldPoint(point))
                {
                    return collider;
                }
            }
            return null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Candidates(layerMask, minDepth, maxDepth).FindAll(c => c.ContainsWorldPoint(point)).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Candidates(layerMask, minDepth, maxDepth).FindAll(c => c.OverlapsCircle(point, radius)).ToArray();
        }

        /// <summary>All colliders the ray crosses within distance, nearest first. A ray starting inside a collider hits it at distance 0 (normal against the ray).</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 unit = direction.normalized;
            if (unit.x == 0f && unit.y == 0f)
            {
                return hits.ToArray();
            }
            if (distance < 0f)
            {
                distance = float.PositiveInfinity;
            }
            foreach (Collider2D collider in Candidates(layerMask, minDepth, maxDepth))
            {
                if (collider.ContainsWorldPoint(origin))
                {
                    if (queriesStartInColliders)
                    {
                        hits.Add(new RaycastHit2D(collider, origin, -unit, 0f, 0f));
                    }
                    continue;
                }
                float hitDistance;
                Vector2 normal;
                if (collider.RaycastShape(origin, unit, distance, out hitDistance, out normal))
                {
                    float fraction = float.IsPositiveInfinity(distance) ? 0f : hitDistance / Math.Max(distance, float.Epsilon);
                    hits.Add(new RaycastHit2D(collider, origin + unit * hitDistance, normal, hitDistance, fraction));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>The nearest collider the ray crosses within distance; a hit converting to false when none.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        internal static Vector2 ClosestOnSegment(Vector2 a_Point, Vector2 a_Start, Vector2 a_End)
        {
            Vector2 segment = a_End - a_Start;
            float lengthSquared = segment.sqrMagnitude;
            if (lengthSquared == 0f)
            {
                return a_Start;
            }
            float t = Mathf.Clamp01(Vector2.Dot(a_Point - a_Start, segment) / lengthSquared);
            return a_Start + segment * t;
        }

        /// <summary>Distance along the unit direction from origin to segment [a_Start, a_End], if the ray crosses it.</summary>
        internal static bool RaySegment(Vector2 a_Origin, Vector2 a_Direction, Vector2 a_Start, Vector2 a_End, out float r_Distance)
        {
            r_Distance = 0f;
            Vector2 segment = a_End - a_Start;
            float denominator = a_Direction.x * segment.y - a_Direction.y * segment.x;
            if (Math.Abs(denominator) < 1e-12f)
            {
                return false;
            }
            Vector2 delta = a_Start - a_Origin;
            float t = (delta.x * segment.y - delta.y * segment.x) / denominator;
            float u = (delta.x * a_Direction.y - delta.y * a_Direction.x) / denominator;
            if (t < 0f || u < 0f || u > 1f)
            {
                return false;
            }
            r_Distance = t;
            return true;
        }
    }
}
