// Stand-in for Unity's animation (UnityEngine): Animator plays named states and keeps parameters, legacy Animation plays clips by name, animation events via Animator.FireEvent
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }
    public class AnimatorOverrideController : RuntimeAnimatorController { public RuntimeAnimatorController runtimeAnimatorController; }

    public sealed class AnimationEvent
    {
        public string functionName = "", stringParameter = "";
        public float floatParameter, time;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f, frameRate = 60f;
        public WrapMode wrapMode;
        public bool legacy;
        readonly List<AnimationEvent> evs = new List<AnimationEvent>();
        public AnimationEvent[] events { get => evs.ToArray(); set { evs.Clear(); if (value != null) evs.AddRange(value); } }
        public void AddEvent(AnimationEvent e) => evs.Add(e);
    }

    public struct AnimatorStateInfo
    {
        internal string stateName; internal float t, len, spd;
        public bool IsName(string name) => name == stateName || (stateName != null && name != null && name.EndsWith("." + stateName));
        public int shortNameHash => Animator.StringToHash(stateName ?? "");
        public int fullPathHash => Animator.StringToHash("Base Layer." + (stateName ?? ""));
        public int nameHash => fullPathHash;
        public float normalizedTime => len > 0 ? t / len : 0f;
        public float length => len;
        public float speed => spd;
        public float speedMultiplier => 1f;
        public bool loop => false;
        public int tagHash => 0;
        public bool IsTag(string tag) => false;
    }
    public struct AnimatorClipInfo { public AnimationClip clip { get; set; } public float weight { get; set; } }

    public class Animator : Behaviour, ITickable
    {
        public Animator() { EngineLoop.AddTicker(this); }
        sealed class LayerState { public string state; public float time; public float weight; }
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();
        public readonly List<string> playedStates = new List<string>();
        public float speed = 1f;
        public bool applyRootMotion, fireEvents = true, keepAnimatorControllerStateOnDisable, logWarnings = true;
        public RuntimeAnimatorController runtimeAnimatorController;
        public Avatar avatar;
        public AnimatorCullingMode cullingMode;
        public AnimatorUpdateMode updateMode;
        public float stateLength = 1f;
        public bool isInitialized => true;
        public bool hasBoundPlayables => runtimeAnimatorController != null;
        public int layerCount => Math.Max(1, layers.Count == 0 ? 1 : layers.Keys.Max() + 1);

        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (char ch in name ?? "") h = (h ^ ch) * 16777619; return h; } }
        string NameOf(int hash) => hashNames.TryGetValue(hash, out var n) ? n : hash.ToString();
        string Remember(string name) { hashNames[StringToHash(name)] = name; return name; }
        LayerState L(int layer) { if (layer < 0) layer = 0; if (!layers.TryGetValue(layer, out var s)) layers[layer] = s = new LayerState { weight = layer == 0 ? 1f : 0f }; return s; }

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Remember(stateName);
            var s = L(layer); s.state = stateName; s.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * stateLength;
            playedStates.Add(stateName);
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => Play(NameOf(stateNameHash), layer, normalizedTime);
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f) => Play(stateName, layer, fixedTime / stateLength);
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);
        public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = 0f) => Play(stateNameHash, layer, normalizedTime);
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer = -1, float fixedTime = 0f) => Play(stateName, layer, fixedTime / stateLength);
        public string CurrentStateName(int layer = 0) => L(layer).state;
        public bool HasState(int layer, int stateID) => true;

        public void SetTrigger(string name) { Remember(name); triggers.Add(name); }
        public void SetTrigger(int id) => SetTrigger(NameOf(id));
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void ResetTrigger(int id) => ResetTrigger(NameOf(id));
        public bool IsTriggerSet(string name) => triggers.Contains(name);
        public void SetBool(string name, bool v) { Remember(name); parameters[name] = v; }
        public void SetBool(int id, bool v) => SetBool(NameOf(id), v);
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public bool GetBool(int id) => GetBool(NameOf(id));
        public void SetInteger(string name, int v) { Remember(name); parameters[name] = v; }
        public void SetInteger(int id, int v) => SetInteger(NameOf(id), v);
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public int GetInteger(int id) => GetInteger(NameOf(id));
        public void SetFloat(string name, float v) { Remember(name); parameters[name] = v; }
        public void SetFloat(string name, float v, float dampTime, float deltaTime) => SetFloat(name, v);
        public void SetFloat(int id, float v) => SetFloat(NameOf(id), v);
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public float GetFloat(int id) => GetFloat(NameOf(id));
        public void SetLayerWeight(int layer, float weight) => L(layer).weight = weight;
        public float GetLayerWeight(int layer) => L(layer).weight;
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
        public string GetLayerName(int layer) => layer == 0 ? "Base Layer" : "Layer " + layer;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { var s = L(layer); return new AnimatorStateInfo { stateName = s.state, t = s.time, len = stateLength, spd = speed }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => default;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) => new AnimatorClipInfo[0];
        public bool IsInTransition(int layer) => false;
        public void Rebind() { layers.Clear(); }
        public void Update(float deltaTime) => ((ITickable)this).Tick(deltaTime);
        public void StopPlayback() { }
        public void StartPlayback() { }

        // An animation event: sends functionName (with an optional parameter) to this object's scripts, as a clip's event would.
        public void FireEvent(string functionName) => FireEvent(functionName, null);
        public void FireEvent(string functionName, object parameter) { if (go != null) go.SendMessage(functionName, parameter, SendMessageOptions.DontRequireReceiver); }

        // Events at the end of a state's clip, "state:Function": when that state reaches its end (stateLength) the Animator
        // sends Function with the state's name to this object's scripts. A view sets them ("Animator.stateEvents").
        public string[] stateEvents = new string[0];

        void ITickable.Tick(float dt)
        {
            foreach (var s in layers.Values.ToArray())
            {
                if (s.state == null) continue;
                float before = s.time; s.time += dt * speed;
                if (!fireEvents || before >= stateLength || s.time < stateLength) continue;
                string state = s.state;
                foreach (var e in stateEvents)
                {
                    int colon = e.IndexOf(':');
                    if (colon > 0 && e.Substring(0, colon) == state) FireEvent(e.Substring(colon + 1), state);
                }
            }
        }
    }

    public class Avatar : Object { public bool isValid => true; public bool isHuman => false; }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationClip c;
        public string name;
        public bool enabled;
        public float time, speed = 1f, weight = 1f;
        public WrapMode wrapMode;
        public AnimationClip clip => c;
        public float length => c?.length ?? 1f;
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
        public float normalizedSpeed { get => length > 0 ? speed / length : 0f; set => speed = value * length; }
        public int layer;
    }
    public class TrackedReference { }

    public class Animation : Behaviour, IEnumerable, ITickable
    {
        public Animation() { EngineLoop.AddTicker(this); }
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true, animatePhysics;
        public WrapMode wrapMode;
        public AnimationCullingType cullingType;
        public bool isPlaying => states.Any(s => s.enabled);
        public AnimationState this[string name] => Get(name, true);
        AnimationState Get(string name, bool create)
        {
            var s = states.FirstOrDefault(x => x.name == name);
            if (s == null && create)
            {
                var c = (clip != null && clip.name == name) ? clip : new AnimationClip { name = name };
                s = new AnimationState { name = name, c = c, wrapMode = c.wrapMode };
                states.Add(s);
            }
            return s;
        }
        public bool Play() => Play(clip != null ? clip.name : states.FirstOrDefault()?.name ?? "");
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            if (string.IsNullOrEmpty(animation)) return false;
            foreach (var x in states) x.enabled = false;
            var s = Get(animation, true); s.enabled = true; s.time = 0f; return true;
        }
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation); return Get(animation, true); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) => PlayQueued(animation);
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) => Play(animation);
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { var s = Get(name, false); if (s != null) { s.enabled = false; s.time = 0f; } }
        public bool IsPlaying(string name) => Get(name, false)?.enabled ?? false;
        public void Rewind() { foreach (var s in states) s.time = 0f; }
        public void Rewind(string name) { var s = Get(name, false); if (s != null) s.time = 0f; }
        public void Sample() { }
        public void AddClip(AnimationClip c, string newName) { states.RemoveAll(s => s.name == newName); states.Add(new AnimationState { name = newName, c = c, wrapMode = c.wrapMode }); }
        public void RemoveClip(string name) => states.RemoveAll(s => s.name == name);
        public int GetClipCount() => states.Count;
        public AnimationClip GetClip(string name) => Get(name, false)?.clip;
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();

        void ITickable.Tick(float dt)
        {
            foreach (var s in states.ToArray())
            {
                if (!s.enabled) continue;
                float before = s.time; s.time += dt * s.speed;
                foreach (var e in s.clip?.events ?? new AnimationEvent[0])
                    if (e.time > before && e.time <= s.time) go.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                var wm = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (s.time >= s.length && (wm == WrapMode.Once || wm == WrapMode.Default)) { s.enabled = false; s.time = 0f; }
            }
        }
    }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public WrapMode preWrapMode, postWrapMode;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public AnimationCurve() : this(new Keyframe[0]) { }
        public int length => keys.Length;
        public Keyframe this[int i] => keys[i];
        public int AddKey(float time, float value) { var l = keys.ToList(); l.Add(new Keyframe(time, value)); keys = l.OrderBy(k => k.time).ToArray(); return Array.FindIndex(keys, k => k.time == time); }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time) { var a = keys[i - 1]; var b = keys[i]; float u = (t - a.time) / Mathf.Max(b.time - a.time, 1e-6f); return Mathf.Lerp(a.value, b.value, u * u * (3f - 2f * u)); }
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float ts, float vs, float te, float ve) => new AnimationCurve(new Keyframe(ts, vs), new Keyframe(te, ve));
        public static AnimationCurve EaseInOut(float ts, float vs, float te, float ve) => new AnimationCurve(new Keyframe(ts, vs), new Keyframe(te, ve));
    }
}
