// Stand-in for Unity's Bounds: an axis-aligned box given by center and extents (half the size).
using System;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 boxCenter, boxExtents;

        public Bounds(Vector3 center, Vector3 size) { boxCenter = center; boxExtents = size * 0.5f; }

        public Vector3 center { get { return boxCenter; } set { boxCenter = value; } }
        /// <summary>
        /// Extents are read-only here; Unity's extents can also be set.
        /// </summary>
        public Vector3 extents { get { return boxExtents; } }
        public Vector3 min { get { return boxCenter - boxExtents; } }
        public Vector3 max { get { return boxCenter + boxExtents; } }

        // Slab test; distance is where the ray enters the box (negative when the ray starts inside).
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tNear = Math.Max(tNear, Math.Min(t1, t2));
                tFar = Math.Min(tFar, Math.Max(t1, t2));
            }
            if (tNear > tFar || tFar < 0f) { distance = 0f; return false; }
            distance = tNear;
            return true;
        }

        public static bool operator ==(Bounds a, Bounds b) { return a.center == b.center && a.extents == b.extents; }
        public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
        public bool Equals(Bounds other) { return boxCenter.Equals(other.boxCenter) && boxExtents.Equals(other.boxExtents); }
        public override bool Equals(object other) { return other is Bounds b && Equals(b); }
        public override int GetHashCode() { return boxCenter.GetHashCode() ^ (boxExtents.GetHashCode() << 2); }
        public override string ToString() { return "Center: " + boxCenter + ", Extents: " + boxExtents; }
    }
}
