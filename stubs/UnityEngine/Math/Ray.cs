// Stand-in for Unity's Ray: an origin and a normalized direction.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 rayOrigin, rayDirection;

        public Ray(Vector3 origin, Vector3 direction) { rayOrigin = origin; rayDirection = direction.normalized; }

        /// <summary>
        /// Both read-only here, unlike Unity's Ray, which has setters.
        /// </summary>
        public Vector3 origin { get { return rayOrigin; } }
        public Vector3 direction { get { return rayDirection; } }
        public Vector3 GetPoint(float distance) { return rayOrigin + rayDirection * distance; }

        public override string ToString() { return "Origin: " + rayOrigin + ", Dir: " + rayDirection; }
    }
}
