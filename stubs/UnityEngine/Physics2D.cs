// Stand-in for UnityEngine's 2D box colliders and Physics2D casts (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        // The collider's outline in world space (corners in order).
        internal abstract Vector2[] WorldShape();
    }

    /// <summary>
    /// Only offset and size shape the box here. Unity's BoxCollider2D also has an edge radius that
    /// rounds the corners, which this stub lacks.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2[] WorldShape()
        {
            Transform t = transform;
            float hx = size.x * 0.5f, hy = size.y * 0.5f;
            return new Vector2[]
            {
                t.TransformPoint(new Vector3(offset.x - hx, offset.y - hy, 0f)),
                t.TransformPoint(new Vector3(offset.x + hx, offset.y - hy, 0f)),
                t.TransformPoint(new Vector3(offset.x + hx, offset.y + hy, 0f)),
                t.TransformPoint(new Vector3(offset.x - hx, offset.y + hy, 0f)),
            };
        }
    }

    /// <summary>
    /// Holds only collider, point, normal and distance. Unity's RaycastHit2D also reports fraction,
    /// centroid and rigidbody.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Distance and layerMask must always be passed here. Unity's Physics2D.Raycast also has
        /// overloads that default them to an unlimited distance and the default raycast layers.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(new Vector2[] { origin }, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return Cast(Box(origin, size, angle), direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return Cast(Box(origin, size, angle), direction, distance, layerMask).ToArray();
        }

        static Vector2[] Box(Vector2 c, Vector2 size, float angle)
        {
            double r = angle * Math.PI / 180.0;
            float cs = (float)Math.Cos(r), sn = (float)Math.Sin(r);
            Vector2 ax = new Vector2(cs, sn) * (size.x * 0.5f), ay = new Vector2(-sn, cs) * (size.y * 0.5f);
            return new Vector2[] { c - ax - ay, c + ax - ay, c + ax + ay, c - ax + ay };
        }

        // Sweeps the shape along direction*distance over the active colliders in layerMask, nearest first.
        static IEnumerable<RaycastHit2D> Cast(Vector2[] shape, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            Vector2 move = dir * distance;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                Vector2[] b = c.WorldShape();
                float t;
                Vector2 n;
                if (!Sweep(shape, move, b, out t, out n))
                {
                    continue;
                }
                Vector2[] a = shape.Select(v => v + move * t).ToArray();
                RaycastHit2D hit = new RaycastHit2D();
                hit.collider = c;
                hit.point = a.Length == 1 ? a[0] : Contact(a, b);
                hit.normal = t > 0f ? n : -dir;
                hit.distance = distance * t;
                hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance);
        }

        // Separating-axis sweep: earliest t in [0,1] at which a, moved by t*move, touches b.
        static bool Sweep(Vector2[] a, Vector2 move, Vector2[] b, out float t, out Vector2 normal)
        {
            float enter = 0f, exit = 1f;
            normal = Vector2.zero;
            t = 0f;
            for (int s = 0; s < 2; s++)
            {
                Vector2[] p = s == 0 ? a : b;
                for (int i = 0; p.Length > 1 && i < p.Length; i++)
                {
                    Vector2 e = p[(i + 1) % p.Length] - p[i];
                    if (e.sqrMagnitude < 1e-12f)
                    {
                        continue;
                    }
                    Vector2 n = new Vector2(-e.y, e.x).normalized;
                    float amin, amax, bmin, bmax;
                    Project(a, n, out amin, out amax);
                    Project(b, n, out bmin, out bmax);
                    float v = Vector2.Dot(move, n);
                    if (Math.Abs(v) < 1e-9f)
                    {
                        if (amax < bmin || amin > bmax)
                        {
                            return false;
                        }
                        continue;
                    }
                    float t0 = (bmin - amax) / v, t1 = (bmax - amin) / v;
                    if (t0 > t1)
                    {
                        float tmp = t0; t0 = t1; t1 = tmp;
                    }
                    if (t0 > enter)
                    {
                        enter = t0;
                        normal = v > 0f ? -n : n;
                    }
                    exit = Math.Min(exit, t1);
                    if (enter > exit)
                    {
                        return false;
                    }
                }
            }
            t = enter;
            return true;
        }

        static void Project(Vector2[] p, Vector2 n, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (Vector2 v in p)
            {
                float d = Vector2.Dot(v, n);
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
        }

        static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        // Centre of the overlap of a and b (a clipped by each edge of b).
        static Vector2 Contact(Vector2[] a, Vector2[] b)
        {
            float area = 0f;
            for (int i = 0; i < b.Length; i++)
            {
                area += Cross(b[i], b[(i + 1) % b.Length]);
            }
            float sign = area < 0f ? -1f : 1f;
            List<Vector2> poly = new List<Vector2>(a);
            for (int i = 0; i < b.Length && poly.Count > 0; i++)
            {
                Vector2 p = b[i], q = b[(i + 1) % b.Length];
                List<Vector2> next = new List<Vector2>();
                for (int j = 0; j < poly.Count; j++)
                {
                    Vector2 c = poly[j], d = poly[(j + 1) % poly.Count];
                    float sc = sign * Cross(q - p, c - p), sd = sign * Cross(q - p, d - p);
                    if (sc >= 0f)
                    {
                        next.Add(c);
                    }
                    if ((sc >= 0f) != (sd >= 0f))
                    {
                        next.Add(c + (d - c) * (sc / (sc - sd)));
                    }
                }
                poly = next;
            }
            if (poly.Count == 0)
            {
                poly.AddRange(a);
            }
            Vector2 sum = Vector2.zero;
            foreach (Vector2 v in poly)
            {
                sum += v;
            }
            return sum / poly.Count;
        }
    }
}
