// Stand-in for Unity's Material and Shader: a material is a named colour (its shader is not kept), nothing is drawn.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        [NonSerialized] internal Renderer owner;

        public Color color { get; set; } = Color.white;

        public Material(Shader shader)
        {
            name = "";
        }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public sealed class Shader : Object
    {
        Shader() { }

        /// <summary>There are no shader files: every name gives a shader object of that name.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
