// Stand-in for Unity's TextAsset: a text file's content, given by the scene that holds it.
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text)
        {
            name = "";
            content = text;
        }

        public string text { get { return content; } }

        /// <summary>Stand-in only: a TextAsset with a file's text, named after the file without its extension.</summary>
        public static TextAsset FromFile(string path)
        {
            return new TextAsset(File.ReadAllText(path)) { name = Path.GetFileNameWithoutExtension(path) };
        }
    }
}
