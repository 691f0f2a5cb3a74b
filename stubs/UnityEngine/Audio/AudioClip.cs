// Stand-in for Unity's AudioClip: a name and a length in seconds, no audio data.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        readonly float clipLength;

        /// <summary>Stand-in only: the scene that holds the clip gives its name and length.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length { get { return clipLength; } }
    }
}
