// Stand-in for Unity's audio (UnityEngine): AudioSource keeps play state and clip (nothing is heard), AudioListener
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour, ITickable
    {
        public AudioSource() { EngineLoop.AddTicker(this); }
        bool playing;
        float elapsed;
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true, bypassEffects, ignoreListenerVolume, ignoreListenerPause;
        public float volume = 1f, pitch = 1f, spatialBlend, panStereo, minDistance = 1f, maxDistance = 500f, dopplerLevel = 1f;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        public AudioClip lastOneShot;
        public bool isPlaying => playing;
        public float time { get => elapsed; set => elapsed = value; }
        public void Play() { playing = (object)clip != null; elapsed = 0f; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayScheduled(double time) => Play();
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }
        public void Stop() { playing = false; elapsed = 0f; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = (object)clip != null; }
        void ITickable.Tick(float dt)
        {
            if (!playing) return;
            elapsed += dt * pitch;
            if (!loop && (clip == null || elapsed >= clip.length)) { playing = false; elapsed = 0f; }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
