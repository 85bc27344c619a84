// Stand-in for Unity's Instantiate machinery (UnityEngine internals): copies a GameObject hierarchy with its components' fields, remapping references inside the hierarchy
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Objects that are neither GameObjects nor components get a shallow memberwise
                // copy, whereas Unity's Instantiate makes a serialized copy.
                var copy = (Object)MemberwiseCloneOf(original);
                copy.objName = original.objName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            EngineLoop.templateDepth++;
            try
            {
                root = CopyStructure(srcGo, map);
                foreach (var kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            }
            finally { EngineLoop.templateDepth--; }
            root.objName = srcGo.objName + "(Clone)";
            if (pos.HasValue) root.tr.localPosition = pos.Value;
            if (rot.HasValue) root.tr.localRotation = rot.Value;
            if ((object)parent != null)
            {
                if (pos.HasValue || worldStays) { var wp = root.tr.localPosition; var wr = root.tr.localRotation; root.tr.SetParentRaw(parent); root.tr.position = wp; root.tr.rotation = wr; }
                else root.tr.SetParentRaw(parent);
            }
            if ((object)parent == null || parent.go.live) EngineLoop.MakeLive(root);
            return (Object)map[original];
        }

        static GameObject CopyStructure(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.objName) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
            g.selfActive = src.selfActive;
            map[src] = g; map[src.tr] = g.tr;
            g.tr.localPosition = src.tr.localPosition; g.tr.localRotation = src.tr.localRotation; g.tr.localScale = src.tr.localScale;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = GameObject.NewComponent(c.GetType());
                nc.go = g; g.comps.Add(nc); map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
            }
            foreach (var ch in src.tr.children) CopyStructure(ch.go, map).tr.SetParentRaw(g.tr);
            return g;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && !coreTypes.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFields))
                    if (IsCopied(f, t.Assembly == typeof(Object).Assembly)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        // Unity copies serialized fields (public or [SerializeField], not readonly/[NonSerialized], of a serializable kind);
        // the stand-in kits in this assembly keep their state in private fields, so those are copied too.
        internal static bool IsCopied(FieldInfo f, bool engineType)
        {
            if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsStatic) return false;
            if (!(f.IsPublic || engineType || f.IsDefined(typeof(SerializeField), false))) return false;
            return SerializableKind(f.FieldType);
        }
        static bool IsSer(Type t) => t.IsDefined(typeof(SerializableAttribute), false);
        internal static bool SerializableKind(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableKind(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableKind(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType || IsSer(t);
            if (t == typeof(object) || (t.Namespace ?? "").StartsWith("System")) return false;
            return IsSer(t) && !t.IsInterface && !t.IsAbstract;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null, whereas Unity serializes a null field of a serializable
            // custom class as a new default instance.
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 8) return v;
            // Plain objects reached twice keep one shared copy, and cycles are kept. Unity
            // serializes such classes inline, so each field would get its own copy.
            if (map.TryGetValue(v, out var seen)) return seen;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map, depth + 1));
                return nl;
            }
            if (t.IsValueType)
            {
                if (t.Assembly == typeof(Object).Assembly || t.Namespace?.StartsWith("System") == true) return v;
                var boxed = MemberwiseCloneOf(v); CopyAll(v, boxed, map, depth); return boxed;
            }
            bool deep = IsSer(t) && !(t.Namespace ?? "").StartsWith("System") && t.Assembly != typeof(object).Assembly;
            if (!deep) return v;
            object n;
            try { n = Activator.CreateInstance(t, true); } catch { n = RuntimeHelpers.GetUninitializedObject(t); }
            map[v] = n;
            CopyAll(v, n, map, depth);
            return n;
        }

        static void CopyAll(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFields)) if (IsCopied(f, t.Assembly == typeof(Object).Assembly)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth + 1));
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCloneOf(object o) => memberwiseClone.Invoke(o, null);
    }
}
