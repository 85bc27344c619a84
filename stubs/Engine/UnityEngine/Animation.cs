// Stand-in for Unity's Animator (UnityEngine): plays named states, animation events via Animator.FireEvent
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour, ITickable
    {
        public Animator() { EngineLoop.AddTicker(this); }
        sealed class LayerState { public string state; public float time; }
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();
        public float stateLength = 1f;

        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (char ch in name ?? "") h = (h ^ ch) * 16777619; return h; } }
        string Remember(string name) { hashNames[StringToHash(name)] = name; return name; }
        LayerState Layer(int layer) { if (layer < 0) layer = 0; if (!layers.TryGetValue(layer, out var s)) layers[layer] = s = new LayerState(); return s; }

        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Remember(stateName);
            var s = Layer(layer); s.state = stateName; s.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * stateLength;
        }

        /// <summary>
        /// This stub ignores the layer and the weight, so GetLayerWeight and blending never see
        /// them, unlike Unity, where SetLayerWeight sets how strongly that layer's animation counts
        /// in the pose.
        /// </summary>
        public void SetLayerWeight(int layer, float weight) { }

        public void FireEvent(string functionName, object parameter) { if (go != null) go.SendMessage(functionName, parameter, SendMessageOptions.DontRequireReceiver); }

        // Events at the end of a state's clip, "state:Function": when that state reaches its end (stateLength) the Animator
        // sends Function with the state's name to this object's scripts. A view sets them ("Animator.stateEvents").
        public string[] stateEvents = new string[0];

        void ITickable.Tick(float dt)
        {
            foreach (var s in layers.Values.ToArray())
            {
                if (s.state == null) continue;
                float before = s.time; s.time += dt;
                if (before >= stateLength || s.time < stateLength) continue;
                string state = s.state;
                foreach (var e in stateEvents)
                {
                    int colon = e.IndexOf(':');
                    if (colon > 0 && e.Substring(0, colon) == state) FireEvent(e.Substring(colon + 1), state);
                }
            }
        }
    }
}
