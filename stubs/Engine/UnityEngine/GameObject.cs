// Stand-in for Unity's GameObject (UnityEngine): named object with a Transform, components, active state, tags, Find and messages
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true, live, dontDestroyOnLoad;
        /// <summary>
        /// Any string is accepted as a tag in this stub. Unity throws when a tag is assigned that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored as the layer in this stub. Unity's layer property accepts only 0 to 31
        /// and logs an error for any other value.
        /// </summary>
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            objName = name;
            live = EngineLoop.templateDepth == 0;
            tr = new Transform();
            tr.go = this; comps.Add(tr);
            if (live) EngineLoop.roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && ((object)tr.parentT == null || tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            if (!live || destroyed) { selfActive = value; return; }
            bool parentActive = (object)tr.parentT == null || tr.parentT.go.activeInHierarchy;
            if (!parentActive) { selfActive = value; return; }
            if (value) { selfActive = true; EngineLoop.Activate(this); }
            else { EngineLoop.Deactivate(this); selfActive = false; }
        }

        internal IEnumerable<GameObject> Descendants()
        {
            yield return this;
            foreach (var c in tr.children.ToArray()) foreach (var d in c.go.Descendants()) yield return d;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: cannot add " + type); return null; }
            var c = NewComponent(type);
            c.go = this;
            comps.Add(c);
            Views.InitSerialized(c);
            if (live) EngineLoop.OnComponentAdded(c);
            return c;
        }
        // Unity creates a script that has only constructors with arguments too: its base classes' constructors run, its own do not.
        internal static Component NewComponent(Type type)
        {
            const System.Reflection.BindingFlags ctorFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            if (type.GetConstructor(ctorFlags, null, Type.EmptyTypes, null) != null) return (Component)Activator.CreateInstance(type, true);
            var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Type baseType = type.BaseType;
            while (baseType.GetConstructor(ctorFlags, null, Type.EmptyTypes, null) == null) baseType = baseType.BaseType;
            baseType.GetConstructor(ctorFlags, null, Type.EmptyTypes, null).Invoke(c, null);
            return (Component)c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) { foreach (var c in comps) if (Alive(c) && type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { var t = Views.FindType(type); return t == null ? null : GetComponent(t); }
        public T[] GetComponents<T>() => comps.Where(c => Alive(c) && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var res = new List<Component>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (var c in g.comps) if (Alive(c) && type.IsInstanceOfType(c)) res.Add(c);
                foreach (var ch in g.tr.children.ToArray()) Walk(ch.go);
            }
            Walk(this);
            return res.ToArray();
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type) => GetComponentsInParent(type, false).FirstOrDefault();
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var res = new List<Component>();
            for (var t = tr; (object)t != null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy)
                    foreach (var c in t.go.comps) if (Alive(c) && type.IsInstanceOfType(c)) res.Add(c);
            return res.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                bool abs = name.StartsWith("/");
                var parts = name.Trim('/').Split('/');
                foreach (var root in EngineLoop.roots.ToArray())
                {
                    if (!Alive(root) || !root.activeSelf) continue;
                    if (root.objName == parts[0])
                    {
                        var t = parts.Length == 1 ? root.tr : root.tr.Find(string.Join("/", parts.Skip(1)));
                        if ((object)t != null && t.go.activeInHierarchy) return t.go;
                    }
                    if (!abs)
                        foreach (var g in root.Descendants())
                            if (g.objName == parts[0] && g.activeInHierarchy)
                            {
                                var t = g.tr.Find(string.Join("/", parts.Skip(1)));
                                if ((object)t != null && t.go.activeInHierarchy) return t.go;
                            }
                }
                return null;
            }
            foreach (var root in EngineLoop.roots.ToArray())
                if (Alive(root)) foreach (var g in root.Descendants()) if (g.objName == name && g.activeInHierarchy) return g;
            return null;
        }

        internal void DestroyHierarchy()
        {
            var all = Descendants().ToList();
            if (live && activeInHierarchy)
                foreach (var g in all) if (g.activeInHierarchy) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.enabledFlag && mb.awoken) EngineLoop.CallDisable(mb);
            foreach (var g in all)
                foreach (var c in g.comps.ToArray())
                {
                    if (c is MonoBehaviour mb) { if (mb.awoken && live) Messages.Call(mb, "OnDestroy"); mb.StopAllCoroutines(); mb.CancelInvoke(); }
                    c.destroyed = true;
                }
            foreach (var g in all) g.destroyed = true;
            if ((object)tr.parentT != null) tr.parentT.children.Remove(tr);
            tr.parentT = null;
            EngineLoop.roots.Remove(this);
            if (ReferenceEquals(Input.hoverObject, this)) Input.hoverObject = null;
        }
    }
}
