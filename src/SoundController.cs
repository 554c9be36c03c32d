/*
 * Builds one AudioSource per configured Sound in Awake and then plays or stops them by name
 * through the static instance. Both lookups stop at the first entry whose name matches, and log a
 * message when none does.
 */
using System;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public Sound[] sounds;
    public static SoundController soundController;

    private void Awake()
    {
        soundController = this;

        foreach (Sound s in sounds)
        {
            // Sources only exist after Awake, so a PlaySound call before this instance wakes would
            // find a null source.
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
            s.source.volume = s.volume;
        }
    }
    public void PlaySound(string name)
    {
        foreach (Sound s in sounds)
        {
            // First match wins, so a later entry with a duplicate name never plays.
            if (s.name == name)
            {
                // A sound that is already playing is not restarted, so repeated requests, e.g.
                // several fires in one frame, collapse into one playback.
                if (!s.source.isPlaying)
                {
                    s.source.Play();
                }
                return;
                
            }
        }
        Debug.Log("Sound not found : "+name);
        return;
    }

    public void StopSound(string name)
    {
        foreach (Sound s in sounds)
        {
            if (s.name == name)
            {
               s.source.Stop();
               
                return;

            }
        }
        Debug.Log("Sound not found : " + name);
        return;
    }

    /// <summary>
    /// Serializable so the array can be filled in the Inspector; source is hidden there because
    /// Awake creates it.
    /// </summary>
    [Serializable]
    public class Sound
    {
        public string name;
        public AudioClip clip;

        [Range(0f, 1f)]
        public float volume = 1f;

        public bool loop;

        [HideInInspector]
        public AudioSource source;


    }
}
