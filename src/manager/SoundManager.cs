/*
 * Plays named clips from Resources/Sounds on a caller's AudioSource, loading each clip the first
 * time its name is asked for and caching it in the singleton's dictionary; ClearInstance discards
 * that cache with the singleton.
 */
using System.Collections.Generic;
using UnityEngine;

namespace manager
{
    public class SoundManager
    {
        public static readonly string DIALOG_OPEN_SOUND = "dialog_open";
        public static readonly string KITCHEN = "kitchen_on";
        public static readonly string KITCHEN_OFF = "kitchen_off";
        public static readonly string POWER = "power";
        public static readonly string REWARD_DIALOG_SOUND = "reward_dialog";

        private static SoundManager instance;

        private IDictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        private SoundManager() { }

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new SoundManager();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        public void playSound(string name, AudioSource source, bool loop)
        {
            // A null source returns before any load, so nothing is cached.
            if (source == null)
            {
                return;
            }
            // A name with no asset caches null, so later calls never retry the load.
            if (!clips.ContainsKey(name))
            {
                clips[name] = Resources.Load<AudioClip>("Sounds/" + name);
            }
            source.Stop();
            source.clip = clips[name];
            source.loop = loop;
            source.Play();
        }
    }
}
