// Stand-in for Amplify Impostors' Vector2Ex: the 2D cross product used by the game's Triangulator.
using UnityEngine;

namespace AmplifyImpostors
{
    public static class Vector2Ex
    {
        /// <summary>Cross product of (b - a) and (c - a): positive when a, b, c turn counter-clockwise, negative clockwise, 0 on a line.</summary>
        public static float Cross(Vector2 a, Vector2 b, Vector2 c)
        {
            return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
        }
    }
}
