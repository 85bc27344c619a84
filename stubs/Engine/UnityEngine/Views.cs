// Stand-in for the Unity editor's scenes and prefabs (UnityEngine): builds GameObjects as the editor would from component types plus view files (JSON) under Resources
//
// View file format (JSON, comments and trailing commas allowed). A file holds one node:
//   {
//     "name": "Root name",                      optional; default: file name (BuildFile) or type name (Build)
//     "components": ["GameScene", "InputController"],   types by simple or full name, from any loaded assembly
//     "active": true,                           activeSelf (default true)
//     "tag": "MainCamera", "layer": 5 | "UI",
//     "localPosition": [x,y,z], "localScale": [x,y,z], "localEulerAngles": [x,y,z]   ("position"/"scale"/"rotation" also accepted)
//     "view": "Views/Other",                    merge another view file into this node first
//     "fields": {                               fields or settable properties of this node's components
//        "Comp.field": value,                   Comp = the component's type name (added if missing); "field" alone searches all components
//        ...
//     },
//     "children": { "childName": node, ... },   named children, in order
//     "onClick": [ {"target": "relative/path", "component": "T", "method": "M"} ]   appended to the node's UIButton-like onClick list
//   }
// Field values:
//   null                               leaves the field null (no default child)
//   number / bool / string             for primitives and strings; enums by name ("A, B" for flags) or number
//   [x,y] [x,y,z] [x,y,z,w]            Vector2/3/4, Quaternion (3 = euler angles), Rect [x,y,w,h], Color [r,g,b(,a)] or "#RRGGBB(AA)"
//   "@", "@child/path", "@../x"        reference to an object of this build, relative to the node ("@" = the node itself);
//   "@/a/b"                            path from the build's root; "@*Name" = the first object named Name in the build.
//                                      A Component-typed field gets that object's component of the field's type (added if missing).
//   "Prefabs/Thing"                    a GameObject/Component field without "@": Resources.Load of that prefab view (a template);
//                                      an asset field (Texture2D, AudioClip, Material, TextAsset): Resources.Load, else a blank asset of that name
//   { node }                           a GameObject/Component field: a child named after the field (or the node's "name") built from the node;
//                                      with "prefab": true it is built as a separate template (not in the scene) instead
//   { "x": ..., ... }                  a [Serializable] plain class: its fields by name
//   [ ... ]                            arrays and List<T>, elements converted by the same rules
// Filled as the editor would when the view says nothing: for the game's scripts (not the stand-in kits), a public or [SerializeField]
// field of a Component or GameObject type that is still null points at the nearest ancestor carrying that type; a singleton type
// (one with a static field of its own type) reuses the object already built for it (and in a prefab, where no scene object can be
// referenced, stays null); otherwise it gets a child named after the field
// with that component, built the same way (and from Views/<TypeName>.json if that file exists), to a depth of 6.
// Lists and arrays start empty, strings "". Every component type whose Views/<TypeName>.json exists gets that view merged when added by a node.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Views
    {
        const int MaxAutoDepth = 6;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions jsonOpts = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        public static GameObject Build(Type componentType, string name = null)
        {
            var go = Construct(name ?? componentType.Name, null, componentType, true);
            EngineLoop.MakeLive(go);
            return go;
        }
        public static GameObject BuildFile(string resourcePath)
        {
            var node = LoadNode(resourcePath) ?? throw new FileNotFoundException("No view file Resources/" + resourcePath + ".json");
            var go = Construct(Path.GetFileName(resourcePath), node, null, true);
            EngineLoop.MakeLive(go);
            return go;
        }
        internal static GameObject BuildTemplate(string resourcePath) => Construct(Path.GetFileName(resourcePath), LoadNode(resourcePath), null, false);
        internal static GameObject BuildTemplate(JsonElement node, string name) => Construct(name, node, null, false);

        internal static bool IsViewFile(string resourcePath)
        {
            var n = LoadNode(resourcePath);
            return n.HasValue && n.Value.ValueKind == JsonValueKind.Object && (Has(n.Value, "components") || Has(n.Value, "children") || Has(n.Value, "fields") || Has(n.Value, "view") || Has(n.Value, "onClick"));
        }

        static readonly Dictionary<string, JsonElement?> nodeCache = new Dictionary<string, JsonElement?>();
        internal static JsonElement? LoadNode(string resourcePath)
        {
            var file = Path.Combine(Resources.RootPath, resourcePath + ".json");
            if (nodeCache.TryGetValue(file, out var c)) return c;
            JsonElement? res = null;
            if (File.Exists(file))
            {
                try { using (var doc = JsonDocument.Parse(File.ReadAllText(file), jsonOpts)) res = doc.RootElement.Clone(); }
                catch (JsonException ex) { Debug.LogError("View file " + file + ": " + ex.Message); }
            }
            nodeCache[file] = res;
            return res;
        }
        internal static JsonElement? ParseNode(string json) { using (var doc = JsonDocument.Parse(json, jsonOpts)) return doc.RootElement.Clone(); }
        internal static void ClearCache() => nodeCache.Clear();
        static bool Has(JsonElement e, string key) => e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out _);
        static string Str(JsonElement e, string key) => e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out var t)) return t;
                var found = Search(name);
                if (found == null && LoadBesideAssemblies()) found = Search(name);
                if (found != null) typeCache[name] = found;
                return found;
            }
        }
        static Type Search(string name)
        {
            Type found = null;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types; try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
                foreach (var ty in types)
                    if (ty.FullName == name || ty.Name == name)
                        if (found == null || (typeof(Component).IsAssignableFrom(ty) && !typeof(Component).IsAssignableFrom(found))) found = ty;
            }
            return found;
        }
        static bool besideLoaded;
        // The game's assembly may not be loaded yet when a scene is built: load the assemblies beside the build (once).
        static bool LoadBesideAssemblies()
        {
            if (besideLoaded) return false;
            besideLoaded = true;
            var have = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            bool any = false;
            foreach (var f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                var n = Path.GetFileNameWithoutExtension(f);
                if (have.Contains(n) || n.StartsWith("System.") || n.StartsWith("Microsoft.") || n.StartsWith("xunit") || n.StartsWith("testhost")) continue;
                try { Assembly.Load(AssemblyName.GetAssemblyName(f)); any = true; } catch { }
            }
            return any;
        }

        // ---- construction ----
        sealed class Ctx
        {
            public GameObject root;
            public bool scene;
            public readonly List<(GameObject go, JsonElement node)> pendingFields = new List<(GameObject, JsonElement)>();
            public readonly Dictionary<(GameObject, string), GameObject> fieldChildren = new Dictionary<(GameObject, string), GameObject>();
            public readonly Dictionary<(GameObject, string), GameObject> fieldPrefabs = new Dictionary<(GameObject, string), GameObject>();
            public readonly Dictionary<Type, Component> singletons = new Dictionary<Type, Component>();
            public readonly HashSet<(object, string)> explicitNull = new HashSet<(object, string)>();
        }

        static GameObject Construct(string name, JsonElement? node, Type type, bool scene)
        {
            EngineLoop.templateDepth++;
            try
            {
                var go = new GameObject(node.HasValue ? Str(node.Value, "name") ?? name : name);
                var ctx = new Ctx { root = go, scene = scene };
                if (type != null) AddWithView(ctx, go, type, 0);
                if (node.HasValue) Structure(ctx, go, node.Value, 0);
                ApplyPending(ctx);
                Autofill(ctx, go, 0);
                return go;
            }
            finally { EngineLoop.templateDepth--; }
        }

        static Component AddWithView(Ctx ctx, GameObject go, Type t, int depth)
        {
            var existing = go.comps.FirstOrDefault(c => c.GetType() == t);
            if ((object)existing != null) return existing;
            var comp = go.AddComponent(t);
            if (IsSingleton(t) && !ctx.singletons.ContainsKey(t)) ctx.singletons[t] = comp;
            if (depth < 12)
            {
                var v = LoadNode("Views/" + t.Name);
                if (v.HasValue) Structure(ctx, go, v.Value, depth + 1);
            }
            return comp;
        }

        static void Structure(Ctx ctx, GameObject go, JsonElement node, int depth)
        {
            if (node.ValueKind != JsonValueKind.Object) return;
            if (depth > 40) { Debug.LogError("View nesting too deep at " + go.name); return; }
            var inc = Str(node, "view");
            if (inc != null) { var v = LoadNode(inc); if (v.HasValue) Structure(ctx, go, v.Value, depth + 1); }
            if (node.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateArray())
                {
                    var t = FindType(c.GetString());
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("View: unknown component type '" + c.GetString() + "' on " + go.name); continue; }
                    AddWithView(ctx, go, t, depth);
                }
            if (node.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (node.TryGetProperty("layer", out var layer)) go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
            foreach (var k in new[] { "localPosition", "position" }) if (node.TryGetProperty(k, out var p)) go.tr.localPosition = (Vector3)Convert(p, typeof(Vector3), ctx, go, k);
            foreach (var k in new[] { "localScale", "scale" }) if (node.TryGetProperty(k, out var p)) go.tr.localScale = (Vector3)Convert(p, typeof(Vector3), ctx, go, k);
            foreach (var k in new[] { "localEulerAngles", "rotation" }) if (node.TryGetProperty(k, out var p)) go.tr.localEulerAngles = (Vector3)Convert(p, typeof(Vector3), ctx, go, k);
            if (node.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateObject())
                {
                    var child = go.tr.Find(ch.Name)?.go;
                    if ((object)child == null) { child = new GameObject(ch.Name); child.tr.SetParentRaw(go.tr); }
                    Structure(ctx, child, ch.Value, depth + 1);
                }
            if (node.TryGetProperty("fields", out var fields))
                foreach (var f in fields.EnumerateObject())
                    PrepareNodeValues(ctx, go, f.Name, f.Value, depth);
            if (node.TryGetProperty("active", out var act)) go.selfActive = act.GetBoolean();
            ctx.pendingFields.Add((go, node));
        }

        // Object-valued field entries become children (or templates) during the structure pass, so that references can find them.
        static void PrepareNodeValues(Ctx ctx, GameObject go, string key, JsonElement v, int depth)
        {
            if (v.ValueKind == JsonValueKind.Array) { int i = 0; foreach (var e in v.EnumerateArray()) PrepareNodeValues(ctx, go, key + "[" + i++ + "]", e, depth); return; }
            if (v.ValueKind != JsonValueKind.Object) return;
            var (comp, member) = ResolveMember(go, key.Split('[')[0], false);
            var mt = member == null ? null : MemberType(member);
            if (mt != null && mt.IsArray) mt = mt.GetElementType(); else if (mt != null && mt.IsGenericType && mt.GetGenericTypeDefinition() == typeof(List<>)) mt = mt.GetGenericArguments()[0];
            if (mt != null && mt != typeof(GameObject) && !typeof(Component).IsAssignableFrom(mt)) return;
            string fname = key.Contains('.') ? key.Substring(key.LastIndexOf('.') + 1) : key;
            string childName = Str(v, "name") ?? fname.Replace("[", "_").Replace("]", "");
            if (v.TryGetProperty("prefab", out var pf) && pf.ValueKind == JsonValueKind.True)
            {
                var tmpl = BuildTemplate(v, childName);
                if (mt != null && typeof(Component).IsAssignableFrom(mt) && !mt.IsAbstract && (object)tmpl.GetComponent(mt) == null) tmpl.AddComponent(mt);
                ctx.fieldPrefabs[(go, key)] = tmpl;
                return;
            }
            var child = go.tr.Find(childName)?.go;
            if ((object)child == null) { child = new GameObject(childName); child.tr.SetParentRaw(go.tr); }
            if (mt != null && typeof(Component).IsAssignableFrom(mt) && !mt.IsAbstract) AddWithView(ctx, child, mt, depth + 1);
            Structure(ctx, child, v, depth + 1);
            ctx.fieldChildren[(go, key)] = child;
        }

        static void ApplyPending(Ctx ctx)
        {
            while (ctx.pendingFields.Count > 0)
            {
                var list = ctx.pendingFields.ToList(); ctx.pendingFields.Clear();
                foreach (var (go, node) in list)
                {
                    if (node.TryGetProperty("fields", out var fields))
                        foreach (var f in fields.EnumerateObject())
                        {
                            var (comp, member) = ResolveMember(go, f.Name, true);
                            if (member == null) { Debug.LogError("View: no field '" + f.Name + "' on " + go.name); continue; }
                            if (f.Value.ValueKind == JsonValueKind.Null) ctx.explicitNull.Add((comp, member.Name));
                            try { SetMember(comp, member, Convert(f.Value, MemberType(member), ctx, go, f.Name)); }
                            catch (Exception ex) { Debug.LogError("View: cannot set " + f.Name + " on " + go.name + ": " + ex.Message); }
                        }
                    if (node.TryGetProperty("onClick", out var clicks)) AddOnClick(ctx, go, clicks);
                }
            }
        }

        static (object comp, MemberInfo member) ResolveMember(GameObject go, string key, bool addMissing)
        {
            int dot = key.LastIndexOf('.');
            if (dot > 0)
            {
                string cname = key.Substring(0, dot), fname = key.Substring(dot + 1);
                var comp = go.comps.FirstOrDefault(c => TypeChainHasName(c.GetType(), cname));
                if ((object)comp == null && addMissing) { var t = FindType(cname); if (t != null && typeof(Component).IsAssignableFrom(t)) comp = go.AddComponent(t); }
                if ((object)comp == null) return (null, null);
                return (comp, FindMember(comp.GetType(), fname));
            }
            foreach (var c in go.comps) { var m = FindMember(c.GetType(), key); if (m != null) return (c, m); }
            return (null, null);
        }
        static bool TypeChainHasName(Type t, string n) { for (; t != null; t = t.BaseType) if (t.Name == n || t.FullName == n) return true; return false; }
        static MemberInfo FindMember(Type t, string name)
        {
            for (var ty = t; ty != null; ty = ty.BaseType)
            {
                var f = ty.GetField(name, All | BindingFlags.DeclaredOnly); if (f != null && !f.IsLiteral) return f;
                var p = ty.GetProperty(name, All | BindingFlags.DeclaredOnly); if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }
        static Type MemberType(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
        static void SetMember(object target, MemberInfo m, object value) { if (m is FieldInfo f) f.SetValue(target, value); else ((PropertyInfo)m).SetValue(target, value); }

        static void AddOnClick(Ctx ctx, GameObject go, JsonElement clicks)
        {
            var button = go.comps.FirstOrDefault(c => FindMember(c.GetType(), "onClick") is FieldInfo);
            if ((object)button == null) { Debug.LogError("View: onClick on " + go.name + " but no component with an onClick list"); return; }
            var list = (IList)((FieldInfo)FindMember(button.GetType(), "onClick")).GetValue(button);
            var edType = list.GetType().GetGenericArguments()[0];
            foreach (var c in clicks.EnumerateArray())
            {
                var target = Resolve(ctx, go, Str(c, "target") ?? "");
                if ((object)target == null) { Debug.LogError("View: onClick target '" + Str(c, "target") + "' not found from " + go.name); continue; }
                var ct = FindType(Str(c, "component"));
                var comp = ct == null ? target.comps.OfType<MonoBehaviour>().FirstOrDefault() : target.GetComponent(ct) ?? target.AddComponent(ct);
                var ctor = edType.GetConstructor(new[] { typeof(MonoBehaviour), typeof(string) });
                if (ctor != null) list.Add(ctor.Invoke(new object[] { comp, Str(c, "method") }));
                else Debug.LogError("View: " + edType.Name + " has no (MonoBehaviour, string) constructor");
            }
        }

        static GameObject Resolve(Ctx ctx, GameObject from, string path)
        {
            if (path.StartsWith("@")) path = path.Substring(1);
            if (path == "" || path == ".") return from;
            if (path.StartsWith("*")) { var n = path.Substring(1); return ctx.root.Descendants().FirstOrDefault(g => g.objName == n); }
            if (path.StartsWith("/"))
            {
                var rest = path.Substring(1);
                var parts = rest.Split(new[] { '/' }, 2);
                if (parts[0] == ctx.root.objName) return parts.Length == 1 ? ctx.root : ctx.root.tr.Find(parts[1])?.go;
                return ctx.root.tr.Find(rest)?.go;
            }
            return from.tr.Find(path)?.go;
        }

        static object Convert(JsonElement v, Type t, Ctx ctx, GameObject go, string key)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            var nt = Nullable.GetUnderlyingType(t); if (nt != null) t = nt;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, v.GetString(), true);
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Rect) || t == typeof(Color) || t == typeof(Color32))
            {
                if (t == typeof(Color) || t == typeof(Color32))
                {
                    Color col = v.ValueKind == JsonValueKind.String ? ParseHex(v.GetString()) : ToColor(Floats(v));
                    return t == typeof(Color) ? (object)col : (Color32)col;
                }
                var f = Floats(v); float F(int i) => i < f.Length ? f[i] : 0f;
                if (t == typeof(Vector2)) return new Vector2(F(0), F(1));
                if (t == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
                if (t == typeof(Vector4)) return new Vector4(F(0), F(1), F(2), F(3));
                if (t == typeof(Rect)) return new Rect(F(0), F(1), F(2), F(3));
                return f.Length == 4 ? new Quaternion(F(0), F(1), F(2), F(3)) : Quaternion.Euler(F(0), F(1), F(2));
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject target = null;
                if (v.ValueKind == JsonValueKind.Object)
                    target = ctx.fieldPrefabs.TryGetValue((go, key), out var pf) ? pf : ctx.fieldChildren.TryGetValue((go, key), out var ch) ? ch : null;
                else if (v.ValueKind == JsonValueKind.String)
                {
                    var s = v.GetString();
                    target = s.StartsWith("@") ? Resolve(ctx, go, s) : Resources.Load<GameObject>(s);
                    if ((object)target == null) Debug.LogError("View: '" + s + "' not found for " + go.name + "." + key);
                }
                if ((object)target == null) return null;
                if (t == typeof(GameObject)) return target;
                if (t == typeof(Transform)) return target.tr;
                return target.GetComponent(t) ?? (t.IsAbstract ? null : target.AddComponent(t));
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                var s = v.GetString();
                var o = Resources.Load(s, t);
                if ((object)o != null) return o;
                var n = Path.GetFileName(s);
                if (t == typeof(Material)) return new Material(Shader.Find(n)) { name = n };
                if (t == typeof(TextAsset)) return new TextAsset("") { name = n };
                // A missing asset reference is null in Unity; here a named blank asset is made
                // instead.
                var blank = t == typeof(Texture) ? new Texture2D(0, 0) : Activator.CreateInstance(t, true);
                ((Object)blank).name = n;
                return blank;
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>(); int i = 0;
                foreach (var e in v.EnumerateArray()) items.Add(Convert(e, et, ctx, go, key + "[" + i++ + "]"));
                if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int j = 0; j < items.Count; j++) a.SetValue(items[j], j); return a; }
                var l = (IList)Activator.CreateInstance(t); foreach (var x in items) l.Add(x); return l;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                var inst = Activator.CreateInstance(t, true);
                foreach (var p in v.EnumerateObject()) { var m = FindMember(t, p.Name); if (m != null) SetMember(inst, m, Convert(p.Value, MemberType(m), ctx, go, key + "." + p.Name)); }
                return inst;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), t);
        }
        static float[] Floats(JsonElement v) => v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(e => e.GetSingle()).ToArray()
            : v.ValueKind == JsonValueKind.Object ? v.EnumerateObject().Select(p => p.Value.GetSingle()).ToArray() : new[] { v.GetSingle() };
        static Color ToColor(float[] f) => new Color(f.Length > 0 ? f[0] : 0, f.Length > 1 ? f[1] : 0, f.Length > 2 ? f[2] : 0, f.Length > 3 ? f[3] : 1);
        static Color ParseHex(string s)
        {
            s = s.TrimStart('#');
            byte B(int i) => i + 2 <= s.Length ? byte.Parse(s.Substring(i, 2), NumberStyles.HexNumber) : (byte)255;
            return new Color32(B(0), B(2), B(4), B(6));
        }

        // ---- the editor's defaults ----
        static bool IsGameType(Type t) => t.Assembly != typeof(Object).Assembly;
        // NGUI's static "current" fields (UIButton, UIToggle, ...) name the widget being handled, not a single instance.
        static bool IsSingleton(Type t) => (IsGameType(t) && t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t))
            || t.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(p => p.PropertyType == t);
        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (var ty = t; ty != null && ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component) && ty != typeof(object); ty = ty.BaseType)
                foreach (var f in ty.GetFields(All | BindingFlags.DeclaredOnly))
                    if (!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
        }

        internal static void InitSerialized(Component c)
        {
            if (!IsGameType(c.GetType())) return;
            foreach (var f in SerializedFields(c.GetType())) if (f.GetValue(c) == null) { var v = DefaultFor(f.FieldType, 0); if (v != null) f.SetValue(c, v); }
        }
        static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray && t.GetArrayRank() == 1) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (depth < 4 && Cloner.SerializableKind(t) && !t.IsValueType && !typeof(Object).IsAssignableFrom(t) && !t.IsArray && !t.IsGenericType && IsGameType(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var o = Activator.CreateInstance(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public)) if (!f.IsInitOnly && f.GetValue(o) == null) { var v = DefaultFor(f.FieldType, depth + 1); if (v != null) f.SetValue(o, v); }
                return o;
            }
            return null;
        }

        /// <summary>
        /// Unity itself never assigns an object reference that the scene or prefab leaves empty;
        /// every reference this pass fills would stay null there.
        /// </summary>
        static void Autofill(Ctx ctx, GameObject start, int depth)
        {
            var queue = new Queue<(GameObject go, int depth)>();
            foreach (var g in start.Descendants()) queue.Enqueue((g, depth));
            var done = new HashSet<GameObject>();
            while (queue.Count > 0)
            {
                var (go, d) = queue.Dequeue();
                if (!done.Add(go)) continue;
                foreach (var comp in go.comps.ToArray())
                {
                    if (!IsGameType(comp.GetType())) continue;
                    foreach (var f in SerializedFields(comp.GetType()))
                    {
                        var ft = f.FieldType;
                        if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                        if (f.IsDefined(typeof(HideInInspector), false) || f.GetValue(comp) != null || ctx.explicitNull.Contains((comp, f.Name))) continue;
                        object value = null;
                        if (ft != typeof(GameObject) && ft != typeof(Transform))
                        {
                            for (var p = go.tr.parentT; (object)p != null && value == null; p = p.parentT) value = p.go.GetComponent(ft);
                            if (value == null && ctx.singletons.TryGetValue(ft, out var single)) value = single;
                        }
                        if (value == null && !ctx.scene && IsSingleton(ft)) continue;
                        if (value == null && d < MaxAutoDepth && (ft == typeof(GameObject) || !ft.IsAbstract))
                        {
                            var child = go.tr.Find(f.Name)?.go;
                            bool fresh = (object)child == null;
                            if (fresh) { child = new GameObject(f.Name); child.tr.SetParentRaw(go.tr); }
                            if (ft == typeof(GameObject)) value = child;
                            else if (ft == typeof(Transform)) value = child.tr;
                            else
                            {
                                value = child.GetComponent(ft);
                                if (value == null) { value = AddWithView(ctx, child, ft, 0); ApplyPending(ctx); }
                            }
                            foreach (var g in child.Descendants()) queue.Enqueue((g, d + 1));
                        }
                        if (value != null) f.SetValue(comp, value);
                    }
                }
            }
        }
    }
}
