// Stand-in for Unity's coroutine scheduler and yield instructions (UnityEngine): Coroutine, YieldInstruction, WaitForSeconds, CustomYieldInstruction, AsyncOperation
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int waitFrame;
        internal double waitUntil = double.NegativeInfinity;
        internal bool done;
        internal List<Coroutine> waiters;
        internal Coroutine(MonoBehaviour owner, IEnumerator root) { this.owner = owner; stack.Push(root); }

        internal bool Ready()
        {
            if (Time.frameCount < waitFrame || Time.timeAsDouble < waitUntil - 1e-6) return false;
            switch (waitFor)
            {
                case null: return true;
                case Coroutine c: return c.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            waitFor = null; waitUntil = double.NegativeInfinity;
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { EngineLoop.Report(ex); Finish(); return; }
                if (!moved) { stack.Pop(); if (stack.Count == 0) { Finish(); return; } continue; }
                var y = top.Current;
                switch (y)
                {
                    case null: waitFrame = Time.frameCount + 1; return;
                    case WaitForSeconds ws: waitUntil = Time.timeAsDouble + ws.seconds; waitFrame = Time.frameCount + 1; return;
                    case IEnumerator e when !(y is CustomYieldInstruction): stack.Push(e); continue;
                    case Coroutine c: if (c.done) continue; waitFor = c; waitFrame = Time.frameCount; (c.waiters ?? (c.waiters = new List<Coroutine>())).Add(this); return;
                    case CustomYieldInstruction cy: if (!cy.keepWaiting) { waitFrame = Time.frameCount + 1; return; } waitFor = cy; waitFrame = Time.frameCount + 1; return;
                    case AsyncOperation op: waitFor = op; waitFrame = Time.frameCount + 1; return;
                    default: waitFrame = Time.frameCount + 1; return;
                }
            }
        }
        void Finish()
        {
            done = true; owner?.routines.Remove(this);
            var w = waiters; waiters = null;
            if (w != null) foreach (var co in w) if (!co.done && ReferenceEquals(co.waitFor, this) && Object.Alive(co.owner)) co.Step();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        internal Action onDone;
        public bool isDone => done;
        /// <summary>
        /// A handler added after completion is never called here, whereas Unity calls it at once in
        /// that case.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { done = true; onDone?.Invoke(); completed?.Invoke(this); }
    }
}
