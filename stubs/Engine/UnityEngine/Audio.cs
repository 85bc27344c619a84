// Stand-in for Unity's AudioSource (UnityEngine): keeps play state and clip (nothing is heard)
namespace UnityEngine
{
    public class AudioSource : Behaviour, ITickable
    {
        public AudioSource() { EngineLoop.AddTicker(this); }
        bool playing;
        float elapsed;
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public bool isPlaying => playing;
        public void Play() { playing = (object)clip != null; elapsed = 0f; }
        public void Stop() { playing = false; elapsed = 0f; }
        void ITickable.Tick(float dt)
        {
            if (!playing) return;
            elapsed += dt * pitch;
            if (!loop && (clip == null || elapsed >= clip.length)) { playing = false; elapsed = 0f; }
        }
    }
}
