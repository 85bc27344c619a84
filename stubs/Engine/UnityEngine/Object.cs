// Stand-in for Unity's Object (UnityEngine): identity, names, "== null after Destroy", Destroy, Instantiate (clone with remapped references), DontDestroyOnLoad, FindObjectOfType
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int instanceId = ++nextId;
        internal bool destroyed;
        internal string objName = "";

        public string name
        {
            get => this is Component c && (object)c.go != null ? c.go.objName : objName;
            set { if (this is Component c && (object)c.go != null) c.go.objName = value; else objName = value; }
        }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object other ? ReferenceEquals(this, other) : o == null && destroyed;
        public override int GetHashCode() => instanceId;

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) { bool an = !Alive(a), bn = !Alive(b); if (an || bn) return an && bn; return ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t > 0f) { EngineLoop.delayedDestroys.Add((obj, Time.time + t)); return; }
            // A zero delay destroys at once here; Unity always defers destruction until after the
            // current Update loop.
            DestroyNow(obj);
        }
        public static void DestroyImmediate(Object obj) => DestroyNow(obj);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyNow(obj);

        internal static void DestroyNow(Object obj)
        {
            if (!Alive(obj)) return;
            if (obj is GameObject go) go.DestroyHierarchy();
            else if (obj is Transform tr) { Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. Destroy the GameObject instead."); }
            else if (obj is Component c) c.DestroyComponent();
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var res = new List<Object>();
            foreach (var root in EngineLoop.roots.ToArray())
                foreach (var go in root.Descendants())
                {
                    if (!go.activeInHierarchy) continue;
                    if (type == typeof(GameObject)) { res.Add(go); continue; }
                    foreach (var c in go.comps) if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) res.Add(c);
                }
            return res.ToArray();
        }
    }
}
