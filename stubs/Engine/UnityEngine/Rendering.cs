// Stand-in for Unity's renderers and effects (UnityEngine): Renderer/MeshRenderer/SpriteRenderer etc. keep their state, ParticleSystem, Light; nothing is drawn
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material, sharedMaterial;
        public Material[] materials = new Material[0], sharedMaterials = new Material[0];
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName = "Default";
        public bool receiveShadows = true, isVisible = true;
        public Vector3 boundsSize = Vector3.one;
        public virtual Bounds bounds
        {
            get
            {
                var bc = GetComponent<BoxCollider>();
                if ((object)bc != null) return bc.bounds;
                var s = Vector3.Scale(transform.lossyScale, boundsSize);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(), sharedMesh; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX, flipY; }
    public class LineRenderer : Renderer { public int positionCount; public float startWidth, endWidth; public Color startColor, endColor; public void SetPosition(int i, Vector3 p) { } public void SetPositions(Vector3[] ps) { positionCount = ps.Length; } }
    public class TrailRenderer : Renderer { public float time = 5f; public void Clear() { } }
    public class TextMesh : Component { public string text = ""; public Color color = Color.white; public int fontSize; public float characterSize = 1f; public Font font; }

    public enum LightType { Spot, Directional, Point, Area }
    public class Light : Behaviour { public LightType type = LightType.Point; public Color color = Color.white; public float intensity = 1f, range = 10f, spotAngle = 30f; }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public class ParticleSystem : Component
    {
        bool playing, paused;
        public bool isPlaying => playing;
        public bool isPaused => paused;
        public bool isStopped => !playing;
        public bool isEmitting => playing;
        public bool loop = true, playOnAwake = true;
        public float duration = 5f, startDelay, startLifetime = 5f, startSpeed = 5f, startSize = 1f, emissionRate = 10f, time, playbackSpeed = 1f;
        public Color startColor = Color.white;
        public int particleCount, maxParticles = 1000;
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; paused = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (!ReferenceEquals(p, this)) p.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren, ParticleSystemStopBehavior b = ParticleSystemStopBehavior.StopEmitting) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (!ReferenceEquals(p, this)) p.Stop(false); }
        public void Pause(bool withChildren = true) { paused = true; playing = false; }
        public void Clear(bool withChildren = true) { particleCount = 0; }
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }
        public void Emit(int count) { particleCount += count; }
        public bool IsAlive(bool withChildren = true) => playing;
        public struct MainModule
        {
            readonly ParticleSystem ps; internal MainModule(ParticleSystem p) { ps = p; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public float simulationSpeed { get => ps.playbackSpeed; set => ps.playbackSpeed = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps; internal EmissionModule(ParticleSystem p) { ps = p; }
            public bool enabled { get => ps.playing; set { if (!value) ps.playing = false; } }
        }
    }
}
