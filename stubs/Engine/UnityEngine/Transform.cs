// Stand-in for Unity's Transform (UnityEngine): parent/children hierarchy, local and world position/rotation/scale, Find/FindChild by name or path
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => (object)parentT == null ? lp : parentT.TransformPoint(lp);
            set => localPosition = (object)parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => (object)parentT == null ? lr : parentT.rotation * lr;
            set => localRotation = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => (object)parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position); var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space relativeTo) { var q = Quaternion.Euler(euler); if (relativeTo == Space.Self) localRotation = lr * q; else rotation = q * rotation; }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (var t = p; (object)t != null; t = t.parentT) if (ReferenceEquals(t, this)) { Debug.LogError("Cannot parent a transform to its own child"); return; }
            Vector3 wp = position, wsc = lossyScale; Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            if ((object)parentT != null) parentT.children.Remove(this); else EngineLoop.roots.Remove(go);
            parentT = p;
            if ((object)p != null)
            {
                p.children.Add(this);
                if (p.go.live && !go.live) EngineLoop.MakeLive(go, false);
            }
            else if (go.live && !go.destroyed) EngineLoop.roots.Add(go);
            if (worldPositionStays)
            {
                rotation = wr; position = wp;
                var ps = (object)p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? wsc.x : wsc.x / ps.x, ps.y == 0 ? wsc.y : wsc.y / ps.y, ps.z == 0 ? wsc.z : wsc.z / ps.z);
            }
            if (go.live)
            {
                bool nowActive = go.activeInHierarchy;
                if (nowActive && !wasActive) EngineLoop.ActivateDescendants(go);
                else if (!nowActive && wasActive) EngineLoop.DeactivateDescendants(go);
            }
            Messages.Send(go, "OnTransformParentChanged", null);
        }

        internal void SetParentRaw(Transform p)
        {
            if ((object)parentT != null) parentT.children.Remove(this); else EngineLoop.roots.Remove(go);
            parentT = p;
            if ((object)p != null) p.children.Add(this); else if (go.live) EngineLoop.roots.Add(go);
        }

        public Transform root { get { var t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public Transform Find(string n)
        {
            if (n == null) return null;
            if (n.Length == 0) return this;
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part == "..") { cur = cur.parentT; if ((object)cur == null) return null; continue; }
                if (part == "." || part.Length == 0) continue;
                cur = cur.children.FirstOrDefault(c => c.go.objName == part);
                if ((object)cur == null) return null;
            }
            return cur;
        }
        public Transform FindChild(string n) => Find(n);
        /// <summary>
        /// On a root transform nothing changes; Unity reorders root objects within the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            var list = (object)parentT == null ? null : parentT.children;
            if (list == null) return;
            list.Remove(this); list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        /// <summary>
        /// Enumerates a copy of the child list, so changes during the loop are not seen; Unity's
        /// enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
