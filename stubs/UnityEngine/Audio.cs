// A plain stand-in for Unity's engine: the audio device is not rebuilt; playing prints a line.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        [NonSerialized] double until = -1;

        /// <summary>For the clip's length, or until Stop where it loops.</summary>
        public bool isPlaying => Engine.time < until;

        public void Play()
        {
            Console.WriteLine("♪ " + clip.name);
            until = loop ? double.MaxValue : Engine.time + clip.length;
        }

        public void Stop() => until = -1;
    }
}
