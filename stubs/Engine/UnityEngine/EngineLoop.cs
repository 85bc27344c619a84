// Stand-in for Unity's player loop (UnityEngine internals): EngineLoop.Frame runs one frame (Start, Update, coroutines, Invoke, LateUpdate, OnMouseOver, delayed Destroy); the host and tests drive it
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame advances time by this fixed step, whereas Unity's deltaTime follows the real
        /// frame time.
        /// </summary>
        public static float DeltaTime = 1f / 30f;

        internal static int templateDepth;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> delayedDestroys = new List<(Object, float)>();
        internal sealed class InvokeEntry { public MonoBehaviour target; public string method; public double due; public float repeat; }
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<ITickable> tickers = new List<ITickable>();
        internal static void AddTicker(ITickable t) { lock (tickers) tickers.Add(t); }
        static readonly object mainLock = new object();
        static readonly List<Action> mainQueue = new List<Action>();

        internal static void Report(Exception ex)
        {
            if (ex is System.Reflection.TargetInvocationException tie && tie.InnerException != null) ex = tie.InnerException;
            Debug.LogException(ex);
        }

        // Runs an action on the engine's thread at the start of the next frame (used by the engine's own async work such as WWW).
        public static void Post(Action a) { lock (mainLock) mainQueue.Add(a); }

        // Runs an action once, in the next frame right after the Update calls (a tap: the press is seen by Update, the click comes after).
        public static void AfterUpdate(Action a) { lock (mainLock) afterUpdate.Add(a); }
        static readonly List<Action> afterUpdate = new List<Action>();

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void RunSeconds(float s) { int n = Mathf.CeilToInt(s / (DeltaTime * Mathf.Max(Time.timeScale, 1e-6f)) - 1e-4f); Frames(Math.Max(n, 0)); }

        /// <summary>
        /// No FixedUpdate or OnGUI calls are made here, although Unity's player loop sends both.
        /// </summary>
        public static void Frame()
        {
            Time.Advance(DeltaTime);
            Action[] posted; lock (mainLock) { posted = mainQueue.ToArray(); mainQueue.Clear(); }
            foreach (var a in posted) Safe(a);
            Input.BeginFrame();
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && Runnable(mb)) { mb.started = true; Messages.Call(mb, "Start"); }
            foreach (var mb in behaviours.ToArray())
                if (mb.started && Runnable(mb) && Messages.Has(mb.GetType(), "Update")) Messages.Call(mb, "Update");
            Action[] after; lock (mainLock) { after = afterUpdate.ToArray(); afterUpdate.Clear(); }
            foreach (var a in after) Safe(a);
            ITickable[] ts; lock (tickers) { tickers.RemoveAll(t => ((Object)t).destroyed); ts = tickers.ToArray(); }
            foreach (var t in ts)
            {
                var c = (Component)t;
                if (c.go == null || !c.go.live || !c.go.activeInHierarchy || (c is Behaviour b && !b.enabledFlag)) continue;
                try { t.Tick(Time.deltaTime); } catch (Exception ex) { Report(ex); }
            }
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner)) { co.done = true; continue; }
                if (co.Ready()) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
            RunInvokes();
            foreach (var mb in behaviours.ToArray())
                if (mb.started && Runnable(mb) && Messages.Has(mb.GetType(), "LateUpdate")) Messages.Call(mb, "LateUpdate");
            var hover = Input.hoverObject;
            if (Object.Alive(hover) && hover.activeInHierarchy) Messages.Send(hover, "OnMouseOver", null);
            foreach (var d in delayedDestroys.ToArray())
                if (d.time <= Time.time + 1e-5f) { delayedDestroys.Remove(d); Object.DestroyNow(d.obj); }
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        static void Safe(Action a) { try { a(); } catch (Exception ex) { Report(ex); } }
        static bool Runnable(MonoBehaviour mb) => !mb.destroyed && mb.go != null && mb.go.live && mb.enabledFlag && mb.go.activeInHierarchy;

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (!Object.Alive(inv.target)) { invokes.Remove(inv); continue; }
                if (inv.due > Time.timeAsDouble + 1e-6) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat; else if (inv.repeat == 0f) inv.due = Time.timeAsDouble + DeltaTime; else invokes.Remove(inv);
                if (!Messages.Call(inv.target, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { target = mb, method = method, due = Time.timeAsDouble + Math.Max(0f, time), repeat = repeat });

        internal static void StartRoutine(Coroutine co)
        {
            coroutines.Add(co);
            co.Step();
        }

        internal static void CallAwake(MonoBehaviour mb) { if (mb.awoken) return; mb.awoken = true; Messages.Call(mb, "Awake"); }
        internal static void CallEnable(MonoBehaviour mb) { if (mb.enableCalled || mb.destroyed) return; mb.enableCalled = true; Messages.Call(mb, "OnEnable"); }
        internal static void CallDisable(MonoBehaviour mb) { if (!mb.enableCalled) return; mb.enableCalled = false; Messages.Call(mb, "OnDisable"); }

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (!c.go.activeInHierarchy) return;
            CallAwake(mb);
            if (mb.enabledFlag && !mb.destroyed) CallEnable(mb);
        }

        static IEnumerable<GameObject> ActiveBelow(GameObject g)
        {
            if (!g.selfActive || g.destroyed) yield break;
            yield return g;
            foreach (var ch in g.tr.children.ToArray()) foreach (var d in ActiveBelow(ch.go)) yield return d;
        }

        internal static void Activate(GameObject root)
        {
            foreach (var g in ActiveBelow(root).ToList())
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy)
                    {
                        CallAwake(mb);
                        if (mb.enabledFlag && !mb.destroyed) CallEnable(mb);
                    }
        }
        internal static void ActivateDescendants(GameObject root) => Activate(root);

        internal static void Deactivate(GameObject root)
        {
            foreach (var g in ActiveBelow(root).ToList())
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        if (mb.awoken) CallDisable(mb);
                    }
        }
        internal static void DeactivateDescendants(GameObject root) => Deactivate(root);

        // Turns a template hierarchy (prefab, view under construction) into live scene objects and runs Awake/OnEnable.
        internal static void MakeLive(GameObject root, bool runCallbacks = true)
        {
            foreach (var g in root.Descendants())
            {
                if (g.live) continue;
                g.live = true;
                foreach (var c in g.comps) if (c is MonoBehaviour mb) behaviours.Add(mb);
            }
            if ((object)root.tr.parentT == null && !roots.Contains(root)) roots.Add(root);
            if (runCallbacks && root.activeInHierarchy) Activate(root);
        }

        // Scene change: destroys every root that is not DontDestroyOnLoad.
        internal static void DestroySceneObjects()
        {
            foreach (var r in roots.ToArray()) if (!r.dontDestroyOnLoad) Object.DestroyNow(r);
        }

        public static void Reset()
        {
            foreach (var r in roots.ToArray()) Object.DestroyNow(r);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); delayedDestroys.Clear();
            lock (mainLock) { mainQueue.Clear(); afterUpdate.Clear(); }
            templateDepth = 0;
            Time.ResetTime();
            Input.ResetInput();
            PlayerPrefs.ResetCache();
            Resources.ResetCache();
            Application.ResetApp();
            Camera.ResetCameras();
            Purchasing.UnityPurchasing.payNext = false;
            Random.InitState(Environment.TickCount);
        }
    }
}
