// Stand-in for Unity's Bounds: an axis-aligned box given by center and extents (half the size).
using System;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 boxCenter, boxExtents;

        public Bounds(Vector3 center, Vector3 size) { boxCenter = center; boxExtents = size * 0.5f; }

        public Vector3 center { get { return boxCenter; } set { boxCenter = value; } }
        public Vector3 extents { get { return boxExtents; } set { boxExtents = value; } }
        public Vector3 size { get { return boxExtents * 2f; } set { boxExtents = value * 0.5f; } }
        public Vector3 min { get { return boxCenter - boxExtents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return boxCenter + boxExtents; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            boxExtents = (max - min) * 0.5f;
            boxCenter = min + boxExtents;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }
        public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
        public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }
        public void Expand(float amount) { boxExtents += new Vector3(amount, amount, amount) * 0.5f; }
        public void Expand(Vector3 amount) { boxExtents += amount * 0.5f; }
        public bool Intersects(Bounds bounds)
        {
            Vector3 lo = min, hi = max, olo = bounds.min, ohi = bounds.max;
            return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
        }
        public Vector3 ClosestPoint(Vector3 point) { return Vector3.Min(Vector3.Max(point, min), max); }

        public bool IntersectRay(Ray ray) { float distance; return IntersectRay(ray, out distance); }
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
