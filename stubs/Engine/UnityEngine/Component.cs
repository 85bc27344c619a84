// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): components on a GameObject, enabled state, coroutines, Invoke
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        internal virtual void DestroyComponent()
        {
            destroyed = true;
            go?.comps.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && go != null && go.live && !destroyed && go.activeInHierarchy)
                {
                    if (value) { if (!mb.awoken) EngineLoop.CallAwake(mb); EngineLoop.CallEnable(mb); }
                    else if (mb.awoken) EngineLoop.CallDisable(mb);
                }
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        internal override void DestroyComponent()
        {
            if (go != null && go.live && awoken)
            {
                if (enabledFlag && go.activeInHierarchy) EngineLoop.CallDisable(this);
                Messages.Call(this, "OnDestroy");
            }
            StopAllCoroutines(); CancelInvoke();
            base.DestroyComponent();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return new Coroutine(this, routine) { done = true };
            }
            var co = new Coroutine(this, routine);
            routines.Add(co);
            EngineLoop.StartRoutine(co);
            return co;
        }
        public void StopAllCoroutines() { foreach (var c in routines) c.done = true; routines.Clear(); }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);
        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.target, this));
        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
        public bool IsInvoking(string methodName) => EngineLoop.invokes.Any(i => ReferenceEquals(i.target, this) && i.method == methodName);
    }
}
