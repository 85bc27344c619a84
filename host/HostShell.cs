// The host's command shell: the engine's part only (scene load, frames, taps, keys, hover, printing widget state).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Reads one command per line, runs it against the loaded scene, and returns any text to print.
    /// Parse and lookup failures come back as a line starting with "error:", so the loop keeps
    /// going.
    /// </summary>
    public class HostShell
    {
        public const string SceneName = "GameScene";
        // Paced: each frame takes at least its deltaTime of real time, as on a device, so network answers arrive in game time.
        public bool Paced;
        public bool Quit;
        readonly Stopwatch clock = Stopwatch.StartNew();
        /// <summary>
        /// The real time on clock before which the next paced frame may not start. It starts at 0,
        /// so the first paced frame runs at once.
        /// </summary>
        double nextFrameAt;

        public void Start()
        {
            // As Unity loads the game's scripts assembly: the host names no game type, so the scene's types are found only once it is loaded.
            System.Reflection.Assembly.Load("Game");
            Application.LoadLevel(SceneName);
            // As Unity runs every Start of a loaded scene before the first input reaches it.
            RunFrames(1);
        }

        public void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Quit && (line = input.ReadLine()) != null)
            {
                string result = Execute(line);
                // The output is flushed after each reply, so a process driving the shell through a
                // pipe sees the answer before it sends its next command.
                if (!string.IsNullOrEmpty(result)) { output.WriteLine(result); output.Flush(); }
            }
        }

        public string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return null;
            int sp = line.IndexOf(' ');
            // The command is the text before the first space; the rest, trimmed, is one argument,
            // so paths with spaces stay whole. For example, "tap UI Root/Panel/OK" gives cmd "tap"
            // and arg "UI Root/Panel/OK".
            string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            try
            {
                switch (cmd)
                {
                    case "frames": RunFrames(int.Parse(arg, CultureInfo.InvariantCulture)); return null;
                    case "wait":
                        float s = float.Parse(arg, CultureInfo.InvariantCulture);
                        // Seconds become frames by dividing by the game time of one frame
                        // (DeltaTime times timeScale, floored at 1e-6 so the divisor stays above
                        // zero). The 1e-4 absorbs float error on exact multiples: with DeltaTime
                        // 0.02 and timeScale 1, "wait 0.1" gives about 5.0000005, minus 1e-4 is
                        // 4.9999, which rounds up to 5 frames rather than 6.
                        RunFrames(Mathf.CeilToInt(s / (EngineLoop.DeltaTime * Mathf.Max(Time.timeScale, 1e-6f)) - 1e-4f));
                        return null;
                    case "tap": UICamera.Tap(Need(arg)); return null;
                    // The key name is matched ignoring case; an unknown name throws
                    // ArgumentException and is returned as an error line.
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); return null;
                    // An empty argument or "none" clears the hover; any other path must name an
                    // active object.
                    case "hover": Input.hoverObject = arg == "" || arg == "none" ? null : Need(arg); return null;
                    case "show": return Show(arg);
                    case "quit": Quit = true; return null;
                    default: return "error: unknown command '" + cmd + "' (frames N, wait S, tap PATH, key NAME, hover PATH, show [PATH], quit)";
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is HostError)
            {
                // Only these exception types become an error reply; any other exception leaves
                // Execute and ends Run.
                return "error: " + e.Message;
            }
        }

        void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                if (Paced)
                {
                    double now = clock.Elapsed.TotalSeconds;
                    if (nextFrameAt > now) Thread.Sleep(TimeSpan.FromSeconds(nextFrameAt - now));
                    nextFrameAt = Math.Max(nextFrameAt, now) + EngineLoop.DeltaTime;
                }
                EngineLoop.Frame();
            }
        }

        /// <summary>
        /// Thrown for paths that find no object, so they are reported as error lines like parse
        /// errors.
        /// </summary>
        class HostError : Exception { public HostError(string m) : base(m) { } }

        static GameObject Need(string path) => FindPath(path) ?? throw new HostError("no active object at '" + path + "'");

        // Active root objects in scene order.
        public static List<GameObject> Roots() =>
            UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null).ToList();

        /// <summary>
        /// Only children that are active themselves are listed, in transform order, so an inactive
        /// child and everything under it can be neither printed nor reached by a path.
        /// </summary>
        static List<GameObject> ActiveChildren(Transform t)
        {
            var list = new List<GameObject>();
            for (int i = 0; i < t.childCount; i++) { var c = t.GetChild(i).gameObject; if (c.activeSelf) list.Add(c); }
            return list;
        }

        // Names as `show` prints them: a repeated name among active siblings gets #2, #3, ...
        static List<(string label, GameObject go)> Named(List<GameObject> objects)
        {
            var seen = new Dictionary<string, int>();
            var res = new List<(string, GameObject)>();
            foreach (var g in objects)
            {
                // The count is per name, in list order: siblings A, B, A are labelled "A", "B",
                // "A#2".
                seen[g.name] = seen.TryGetValue(g.name, out var k) ? k + 1 : 1;
                res.Add((seen[g.name] == 1 ? g.name : g.name + "#" + seen[g.name], g));
            }
            return res;
        }

        public static GameObject FindPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var parts = path.Trim('/').Split('/');
            var level = Named(Roots());
            GameObject cur = null;
            foreach (var part in parts)
            {
                // When no label matches, FirstOrDefault returns a default tuple whose go is null,
                // which ends the search.
                cur = level.FirstOrDefault(x => x.label == part).go;
                if (cur == null) return null;
                // Each step descends into children labelled the same way show prints them, so a
                // path copied from show's output finds the same object.
                level = Named(ActiveChildren(cur.transform));
            }
            return cur;
        }

        public string Show(string path = "")
        {
            var sb = new StringBuilder();
            if (string.IsNullOrEmpty(path))
                foreach (var (label, go) in Named(Roots())) Print(sb, go, label, 0);
            else Print(sb, Need(path), path.Trim('/'), 0);
            // The last newline is dropped because Run's WriteLine adds one.
            return sb.ToString().TrimEnd('\n');
        }

        static void Print(StringBuilder sb, GameObject go, string label, int depth)
        {
            // Each depth level indents the line by two spaces.
            sb.Append(' ', depth * 2).Append(label).Append(Describe(go)).Append('\n');
            foreach (var (l, c) in Named(ActiveChildren(go.transform))) Print(sb, c, l, depth + 1);
        }

        public static string Describe(GameObject go)
        {
            var sb = new StringBuilder();
            // Game scripts are the MonoBehaviours whose type comes from an assembly other than the
            // one defining GameObject. They are listed in braces by type name.
            var gameScripts = go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly != typeof(GameObject).Assembly).Select(c => c.GetType().Name).ToList();
            if (gameScripts.Count > 0) sb.Append(" {").Append(string.Join(", ", gameScripts)).Append('}');
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                switch (c)
                {
                    // Newlines are escaped, so a multi-line label still prints on one line.
                    case UILabel l: sb.Append(" label=\"").Append((l.text ?? "").Replace("\n", "\\n")).Append('"'); break;
                    case UISprite s: sb.Append(" sprite=").Append(s.spriteName); break;
                    case UITexture t: sb.Append(" texture=").Append(t.mainTexture != null ? "yes" : "none"); break;
                    case UIToggle t: sb.Append(" toggle=").Append(t.value ? "on" : "off"); break;
                    // The slider value is printed with at most two decimals: 0.5 prints as 0.5,
                    // and 0.333 prints as 0.33.
                    case UIProgressBar p: sb.Append(" slider=").Append(p.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case UIButton b: sb.Append(b.isEnabled ? " button" : " button=disabled"); break;
                    // Components that are none of the listed widget kinds add nothing and skip the
                    // "(off)" check.
                    default: continue;
                }
                // "(off)" follows that widget's value when the widget component is disabled.
                if (c is UIWidget w && !w.enabled) sb.Append("(off)");
            }
            // The agent is looked up by type name, and objects that have one, such as dogs built
            // by createDog, also print their world position to two decimals.
            if (go.GetComponent("NavMeshAgent") != null)
            {
                var p = go.transform.position;
                sb.Append(string.Format(CultureInfo.InvariantCulture, " at=({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
            }
            return sb.ToString();
        }
    }
}
