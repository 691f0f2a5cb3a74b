// Stand-in for Unity's Texture, Texture2D and Sprite: sizes and names, no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int pixelsWide, pixelsHigh;
        protected Texture() { name = ""; }
        public int width { get { return pixelsWide; } }
        public int height { get { return pixelsHigh; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            pixelsWide = width;
            pixelsHigh = height;
        }
    }

    public sealed class Sprite : Object
    {
        Sprite() { name = ""; }
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored, unlike Unity's Sprite, which keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }
}
