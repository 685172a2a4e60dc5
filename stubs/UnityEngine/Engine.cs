// Stand-in for the Unity engine: the host side (scene loading through the host's scene table, the frame loop, output).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Func<string, bool> SceneBuilder;
        public static Action<string> Output = Console.WriteLine;
        public static bool quit;
        public static void Show(string text) { if (Output != null) Output(text); }

        internal static int lastId;
        internal static bool building;
        internal static string pendingLoad;
        internal static AsyncOperation pendingOp;
        internal static readonly List<GameObject> gos = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Component> deferred = new List<Component>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, MethodInfo[]> loops = new Dictionary<Type, MethodInfo[]>();
        /// <summary>
        /// There is no FixedUpdate pass, so unlike Unity the frame loop never calls FixedUpdate.
        /// </summary>
        static readonly string[] loopNames = { "Update", "LateUpdate", "OnGUI" };

        public static void LoadScene(string name)
        {
            foreach (var g in gos.ToArray()) { if (!g.destroyed && (object)g.transform.par == null && !g.keep) DestroyNow(g); }
            doomed.RemoveAll(o => o.destroyed);
            Application.level = name;
            building = true;
            bool ok;
            try { ok = SceneBuilder != null && SceneBuilder(name); }
            finally { building = false; }
            var added = deferred.ToArray();
            deferred.Clear();
            foreach (var c in added) { if (!c.destroyed && c.go.activeInHierarchy) Wake(c); }
            if (ok) Show("scene " + name);
            else Debug.LogError("Level '" + name + "' couldn't be loaded");
        }

        public static void Frame()
        {
            Time.Advance();
            var now = comps.ToArray();
            foreach (var c in now) { if (!c.started && c.awoken && Live(c)) { c.started = true; Call(c, "Start"); } }
            void Pass(int i) { foreach (var c in now) { var m = Loop(c.GetType())[i]; if (m != null && c.started && Live(c)) Invoke(c, m, null); } }
            Pass(0);
            foreach (var co in routines.ToArray()) { if (!co.done && co.frame != Time.frames && Ready(co)) Step(co); }
            routines.RemoveAll(co => co.done);
            Pass(1);
            // OnGUI runs once per frame here, while Unity calls it for each GUI event, at least
            // once for layout and once for repaint.
            Pass(2);
            while (doomed.Count > 0)
            {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                var op = pendingOp;
                pendingLoad = null;
                pendingOp = null;
                LoadScene(name);
                op.done = true;
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 30); i < n && !quit; i++) Frame();
        }

        public static void Reset()
        {
            foreach (var g in gos) g.destroyed = true;
            foreach (var c in comps) c.destroyed = true;
            gos.Clear(); comps.Clear(); deferred.Clear(); doomed.Clear(); routines.Clear();
            building = false;
            pendingLoad = null;
            pendingOp = null;
            quit = false;
            Time.Reset(); Input.Reset(); Application.Reset(); PlayerPrefs.Reset(); Random.seed = 0;
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        static MethodInfo[] Loop(Type t)
        {
            if (!loops.TryGetValue(t, out var ms)) loops[t] = ms = Array.ConvertAll(loopNames, n => FindMethod(t, n, false, null));
            return ms;
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.onEnabled && Live(c)) { c.onEnabled = true; Call(c, "OnEnable"); }
        }
        internal static void Activate(GameObject g)
        {
            if (building) return;
            foreach (var c in g.comps.ToArray()) { if (!c.destroyed && g.activeInHierarchy) Wake(c); }
            foreach (var k in g.transform.kids.ToArray()) { if (k.go.self && g.activeInHierarchy) Activate(k.go); }
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
                StopCoroutines(c);
            }
            foreach (var k in g.transform.kids.ToArray()) { if (k.go.self) Deactivate(k.go); }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                var tree = new List<GameObject>();
                Gather(g, tree);
                foreach (var x in tree)
                    foreach (var c in x.comps.ToArray()) { if (c.awoken && !c.destroyed) Call(c, "OnDestroy"); }
                foreach (var x in tree)
                {
                    x.destroyed = true;
                    foreach (var c in x.comps) { c.destroyed = true; StopCoroutines(c); }
                }
                gos.RemoveAll(x => x.destroyed);
                comps.RemoveAll(c => c.destroyed);
                var p = g.transform.par;
                if ((object)p != null) p.kids.Remove(g.transform);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it with an
                // error message.
                if (c is Transform) return;
                if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                StopCoroutines(c);
                comps.Remove(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Gather(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (var k in g.transform.kids) Gather(k.go, into);
        }

        internal static MethodInfo FindMethod(Type t, string name, bool hasArg, object arg)
        {
            MethodInfo none = null;
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                }
            return none;
        }
        internal static void Call(Component c, string name)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m)) methods[key] = m = FindMethod(c.GetType(), name, false, null);
            if (m != null) Invoke(c, m, null);
        }
        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static void Send(GameObject g, string name, bool hasArg, object arg)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = FindMethod(c.GetType(), name, hasArg, arg);
                if (m != null) Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, method = method, routine = routine };
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(Component owner)
        {
            foreach (var co in routines) { if (co.owner == owner) co.done = true; }
        }
        static bool Ready(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; return false; }
            if (co.wait is WaitForSeconds) return Time.now >= co.until - 1e-5;
            if (co.wait is IYieldWait y) return !y.keepWaiting;
            if (co.wait is Coroutine c) return c.done;
            return true;
        }
        static void Step(Coroutine co)
        {
            co.frame = Time.frames;
            co.wait = null;
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    foreach (var p in routines.ToArray()) { if (p.wait == co && !p.done && p.frame != Time.frames) Step(p); }
                    return;
                }
                if (e.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = e.Current;
                if (co.wait is WaitForSeconds w) co.until = Time.now + w.seconds;
                return;
            }
        }
    }
}
