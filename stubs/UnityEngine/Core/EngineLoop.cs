// Stand-in for the engine's player loop and the headless device: one fixed step per frame, driven by text commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static bool s_inFrame;

        // Called at the end of every frame (after LateUpdate and OnGUI, before pending destroys): for other stand-ins' per-frame work.
        public static event Action FrameEnded;
        // Called by Reset, for other stand-ins to clear their own static state.
        public static event Action Resetting;

        public static bool QuitRequested => Application.s_quit;

        // The process's console as a headless server's terminal: what `console` types there, read without waiting.
        static readonly HeadlessConsole s_console = new HeadlessConsole();
        // Commands the game's start adds, for what other machines do in a run.
        static readonly Dictionary<string, Action<string>> s_commands = new Dictionary<string, Action<string>>();

        public static void RegisterCommand(string name, Action<string> run) => s_commands[name] = run;

        // What another machine holds (a peer's own player on this host): a plain call, as this machine's listeners, does not
        // reach it. The game's start says which objects those are.
        public static Func<GameObject, bool> OfOtherMachine = _ => false;

        // Clears every object, scene and static state of the engine.
        public static void Reset()
        {
            Engine.Clear();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Cursor.Reset();
            UI.HeadlessUI.Reset();
            Event.current = null;
            Application.s_quit = false;
            Application.targetFrameRate = -1;
            s_inFrame = false;
            s_console.Clear();
            Console.SetIn(s_console);
            s_commands.Clear();
            OfOtherMachine = _ => false;
            WorldReset.Reset();
            Resetting?.Invoke();
        }

        // A GameObject outside every scene (a prefab asset): no life cycle until instantiated; asset files may name it.
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name, (SceneData)null);
            Resources.Register(name, go);
            return go;
        }

        // Lets asset files under Assets/Resources name an object that the game's start made.
        public static void RegisterAsset(string name, Object asset) => Resources.Register(name, asset);

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !Application.s_quit; i++) Frame();
        }

        // Plays the commands of input, one a line, running a frame after each; ends at the end of input or on quit.
        public static void Run(TextReader input)
        {
            Console.SetIn(s_console);
            RunFrames(1);
            string line;
            while (!Application.s_quit && (line = input.ReadLine()) != null)
                if (!Execute(line)) break;
            PlayerPrefs.Save();
        }

        // Runs one command (and the frame it is followed by); false once the loop should end.
        public static bool Execute(string line)
        {
            try { return Command(line.Trim()); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Console.Out.WriteLine("error: " + line.Trim() + ": " + e.Message);
                return !Application.s_quit;
            }
        }

        static bool Command(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return !Application.s_quit;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (cmd)
            {
                case "quit": Application.Quit(); return false;
                case "frames": RunFrames(int.Parse(rest, CultureInfo.InvariantCulture)); return !Application.s_quit;
                case "texts": foreach (var l in UI.HeadlessUI.Texts()) Console.Out.WriteLine(l); return true;
                case "call": Call(rest); break;
                case "click": { var go = FindActive(rest); if (go == null) Console.Out.WriteLine("error: no active object '" + rest + "'"); else UI.HeadlessUI.Click(go); break; }
                case "point": { var go = FindActive(rest); if (go == null) Console.Out.WriteLine("error: no active object '" + rest + "'"); else UI.HeadlessUI.Point(go); break; }
                case "type": Type(rest); break;
                case "console": s_console.Type(rest); break;
                case "key": Input.Queue(Input.Parse(rest), true, true); break;
                case "hold": Input.Queue(Input.Parse(rest), true, false); break;
                case "release": Input.Queue(Input.Parse(rest), false, false); break;
                case "mouse":
                    {
                        var p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        Input.mousePosition = new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), 0f);
                        break;
                    }
                default:
                    if (!s_commands.TryGetValue(cmd, out var run)) { Console.Out.WriteLine("error: unknown command '" + cmd + "'"); return true; }
                    run(rest);
                    break;
            }
            RunFrames(1);
            return !Application.s_quit;
        }

        // An active object by its name or the end of its path; "name#n" is the n-th of that name (from 1, in hierarchy order).
        public static GameObject FindActive(string name)
        {
            int n = 1, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth)) { n = nth; name = name.Substring(0, hash); }
            foreach (var g in Engine.AllGameObjects(false))
                if (g.activeInHierarchy && (g.name == name || name.Contains("/") && ("/" + Engine.PathOf(g)).EndsWith("/" + name.TrimStart('/'))) && --n == 0) return g;
            return null;
        }

        static void Type(string rest)
        {
            var words = rest.Split(' ');
            for (int n = 1; n <= words.Length; n++)
            {
                var go = FindActive(string.Join(" ", words, 0, n));
                if (go == null) continue;
                UI.HeadlessUI.Type(go, string.Join(" ", words, n, words.Length - n));
                return;
            }
            Console.Out.WriteLine("error: no active object in '" + rest + "'");
        }

        static void Call(string rest) => Call(rest, null);

        // A call on the components of one object and its children alone (another machine's own player, say) when within is set.
        public static void Call(string rest, GameObject within)
        {
            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int dot = words.Length > 0 ? words[0].LastIndexOf('.') : -1;
            if (dot < 0) { Console.Out.WriteLine("error: call <Component>.<Method> [args]"); return; }
            string typeName = words[0].Substring(0, dot), methodName = words[0].Substring(dot + 1);
            MonoBehaviour target = null;
            foreach (var g in Engine.AllGameObjects(true))
                if (within == null ? !OfOtherMachine(g) : g.transform.IsChildOf(within.transform))
                foreach (var c in g.m_components)
                    if (c is MonoBehaviour mb && mb.GetType().Name == typeName && (target == null || !target.m_gameObject.activeInHierarchy && g.activeInHierarchy)) target = mb;
            if (target == null) { Console.Out.WriteLine("error: no live " + typeName); return; }
            var args = new string[words.Length - 1];
            Array.Copy(words, 1, args, 0, args.Length);
            foreach (var m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name != methodName) continue;
                var ps = m.GetParameters();
                var a = args;
                if (ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(string) && a.Length > ps.Length)
                {
                    a = new string[ps.Length];
                    Array.Copy(args, a, ps.Length - 1);
                    a[ps.Length - 1] = string.Join(" ", args, ps.Length - 1, args.Length - ps.Length + 1);
                }
                if (ps.Length != a.Length) continue;
                var values = new object[ps.Length];
                try
                {
                    for (int i = 0; i < ps.Length; i++)
                    {
                        var pt = ps[i].ParameterType;
                        if (pt.IsArray)
                        {
                            // an array as a comma-separated list
                            var items = a[i].Split(',');
                            var array = Array.CreateInstance(pt.GetElementType(), items.Length);
                            for (int j = 0; j < items.Length; j++) array.SetValue(Argument(pt.GetElementType(), items[j]), j);
                            values[i] = array;
                        }
                        else values[i] = Argument(pt, a[i]);
                    }
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException || e is MissingMemberException || e is IndexOutOfRangeException) { continue; }
                var r = Engine.Invoke(m, target, values);
                if (r is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
                return;
            }
            Console.Out.WriteLine("error: no public " + typeName + "." + methodName + " taking " + args.Length + " argument(s)");
        }

        // One argument: an enum's name, a bool as true/false or 1/0, a vector as x,y,z, a component as the object that holds it.
        static object Argument(Type pt, string a)
        {
            if (pt.IsEnum) return Enum.Parse(pt, a, true);
            if (pt == typeof(bool)) return a == "1" || bool.Parse(a == "0" ? "false" : a);
            if (pt == typeof(Vector3))
            {
                var xyz = Array.ConvertAll(a.Split(','), v => float.Parse(v, CultureInfo.InvariantCulture));
                return new Vector3(xyz[0], xyz[1], xyz[2]);
            }
            if (typeof(Component).IsAssignableFrom(pt))
            {
                var go = FindActive(a);
                var c = go == null ? null : go.GetComponent(pt);
                if (c == null) throw new MissingMemberException("no " + pt.Name + " on '" + a + "'");
                return c;
            }
            return Convert.ChangeType(a, pt, CultureInfo.InvariantCulture);
        }

        static void Phase(string message, bool needStarted)
        {
            foreach (var mb in Engine.behaviours.ToArray())
                if (mb.m_enabledState && !mb.m_destroyed && (!needStarted || mb.m_started) && Engine.Message(mb.GetType(), message) != null)
                    Engine.Call(mb, message);
        }

        static void Starts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (var mb in Engine.behaviours.ToArray())
                {
                    if (!mb.m_enabledState || mb.m_started || mb.m_destroyed) continue;
                    mb.m_started = any = true;
                    if (Engine.Call(mb, "Start") is System.Collections.IEnumerator e && mb.m_gameObject.IsLive) mb.StartCoroutine(e);
                }
                if (!any) return;
            }
        }

        static void Invokes()
        {
            foreach (var inv in Engine.invokes.ToArray())
            {
                if (Object.IsNull(inv.owner)) { Engine.invokes.Remove(inv); continue; }
                if (Time.timeAsDouble + 1e-6 < inv.at || !Engine.invokes.Contains(inv)) continue;
                Engine.invokes.Remove(inv);
                var m = Engine.FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Engine.Invoke(m, inv.owner, null);
            }
        }

        static void Frame()
        {
            s_inFrame = true;
            try
            {
                Time.frameCount++;
                Time.s_deltaTime = Time.Step * Time.timeScale;
                Time.s_time += Time.s_deltaTime;
                Time.s_unscaledTime += Time.Step;
                SceneManager.ProcessAsync();
                Input.NewFrame();
                Starts();
                if (Time.timeScale > 0f)
                {
                    Time.s_inFixed = true;
                    Time.s_fixedTime += Time.fixedDeltaTime;
                    try
                    {
                        Phase("FixedUpdate", true);
                        try { Physics.Internal_FixedStep(); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                    finally { Time.s_inFixed = false; }
                }
                Phase("Update", true);
                Coroutines.Resume(Coroutine.Wait.None);
                Invokes();
                Phase("LateUpdate", true);
                GUI();
                Coroutines.Resume(Coroutine.Wait.EndOfFrame);
                FrameEnded?.Invoke();
                Engine.ProcessDestroys();
                SceneManager.ProcessDeferred();
            }
            finally { s_inFrame = false; }
        }

        // OnGUI once a frame, with a key event when a key went down this frame.
        static void GUI()
        {
            var e = new Event { type = EventType.Repaint };
            foreach (var k in Input.s_downOrder)
                if (k < KeyCode.Mouse0 || k > KeyCode.Mouse6) { e.type = EventType.KeyDown; e.keyCode = k; break; }
            Event.current = e;
            Phase("OnGUI", false);
        }
    }
}

namespace UnityEngine
{
    // Stand-in for a headless server's terminal: lines typed with the `console` command, read key by key; Peek says -1 when nothing waits.
    public sealed class HeadlessConsole : System.IO.TextReader
    {
        readonly System.Text.StringBuilder _typed = new System.Text.StringBuilder();

        public void Type(string line) => _typed.Append(line).Append('\n');
        public void Clear() => _typed.Clear();
        public override int Peek() => _typed.Length > 0 ? _typed[0] : -1;

        public override int Read()
        {
            if (_typed.Length == 0) return -1;
            char c = _typed[0];
            _typed.Remove(0, 1);
            return c;
        }
    }
}
