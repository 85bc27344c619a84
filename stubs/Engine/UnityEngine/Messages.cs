// Stand-in for Unity's message dispatch (UnityEngine internals): finds Awake/Update/OnClick/... by name through reflection, private ones too, cached per type
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> cache = new ConcurrentDictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo[] Find(Type t, string name) => cache.GetOrAdd((t, name), k =>
        {
            for (var ty = k.Item1; ty != null && ty != typeof(object); ty = ty.BaseType)
            {
                var found = Array.FindAll(ty.GetMethods(Flags), m => m.Name == k.Item2 && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
                if (found.Length > 0) { Array.Sort(found, (a, b) => a.GetParameters().Length - b.GetParameters().Length); return found; }
            }
            return Array.Empty<MethodInfo>();
        });
        internal static bool Has(Type t, string name) => Find(t, name).Length > 0;

        static MethodInfo Pick(MethodInfo[] ms, object value)
        {
            if (value != null) foreach (var m in ms) { var ps = m.GetParameters(); if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return m; }
            foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
            return ms[0];
        }

        internal static object CallReturning(MonoBehaviour mb, string name, object value)
        {
            var ms = Find(mb.GetType(), name);
            if (ms.Length == 0) return null;
            var m = Pick(ms, value);
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            return m.Invoke(mb, args);
        }

        internal static bool Call(MonoBehaviour mb, string name, object value = null)
        {
            var ms = Find(mb.GetType(), name);
            if (ms.Length == 0) return false;
            try
            {
                var r = CallReturning(mb, name, value);
                if (r is IEnumerator e && mb.go != null && mb.go.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (Exception ex) { EngineLoop.Report(ex); }
            return true;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Has(mb.GetType(), name)) { any = true; Call(mb, name, value); }
            return any;
        }
    }
}
