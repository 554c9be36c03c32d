// A plain stand-in for Unity's engine: an animator whose clips, given by the host, are a name, a
// length and animation events that call methods of the GameObject's behaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The clip that plays when the object starts, as a state machine's default state.</summary>
        public string entry;
        // Clips are assets: copies share them.
        Dictionary<string, (float length, (float time, string method)[] events)> clips = new();
        [NonSerialized] Dictionary<string, bool> bools = new();
        [NonSerialized] Dictionary<string, double> playingUntil = new();

        /// <summary>The host's side: a clip named as the trigger or bool that plays it.</summary>
        public void AddClip(string name, float length, params (float time, string method)[] events) =>
            clips[name] = (length, events);

        public void SetTrigger(string name) => Play(name);

        public void SetBool(string name, bool value)
        {
            bool was = bools.GetValueOrDefault(name);
            bools[name] = value;
            if (value && !was)
                Play(name);
        }

        void Start()
        {
            if (entry != null)
                Play(entry);
        }

        /// <summary>Plays a clip once, unless it is still playing.</summary>
        void Play(string name)
        {
            if (!clips.TryGetValue(name, out var clip) || Engine.time < playingUntil.GetValueOrDefault(name, -1))
                return;
            playingUntil[name] = Engine.time + clip.length;
            foreach (var (time, method) in clip.events)
                Engine.Schedule(time, this, () => Engine.SendAll(gameObject, method));
        }
    }
}
