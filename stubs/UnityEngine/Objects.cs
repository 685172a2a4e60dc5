// Stand-in for the Unity engine (UnityEngine): objects, components, game objects and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal bool destroyed;
        internal int id = ++Engine.lastId;

        public string name
        {
            get { var c = this as Component; return c != null && (object)c.go != null ? c.go.name : ownName; }
            set { var c = this as Component; if (c != null && (object)c.go != null) c.go.name = value; else ownName = value; }
        }
        public static void Destroy(Object obj) { if (!Dead(obj) && !Engine.doomed.Contains(obj)) Engine.doomed.Add(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            // Unity honours this only for a root object or a component on one and ignores any
            // other target with a warning; this stub instead marks the root of the given object's
            // tree to be kept.
            if ((object)g != null) g.transform.root.go.keep = true;
        }
        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            if (type == typeof(GameObject))
                foreach (var g in Engine.gos) { if (g.activeInHierarchy) list.Add(g); }
            else
                foreach (var c in Engine.comps) { if (type.IsInstanceOfType(c) && c.go.activeInHierarchy) list.Add(c); }
            var a = (Object[])Array.CreateInstance(type, list.Count);
            list.CopyTo(a);
            return a;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if ((object)src == null)
            {
                // An object with no GameObject is cloned as a shallow copy of every field here,
                // while Unity copies only its serialized fields.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++Engine.lastId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var from = new List<Component>();
            var root = CloneTree(src, null, map, from);
            foreach (var c in from) CopyFields(c, (Component)map[c], map);
            root.name = src.name + "(Clone)";
            root.transform.lp = src.transform.position;
            root.transform.lr = src.transform.rotation;
            root.transform.ls = src.transform.localScale;
            root.SetActive(src.self);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> from)
        {
            var g = new GameObject(src.name);
            g.tag = src.tag;
            g.self = (object)parent != null && src.self;
            Transform t = g.transform, st = src.transform;
            map[src] = g;
            map[st] = t;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if ((object)parent != null) { t.par = parent; parent.kids.Add(t); }
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                from.Add(c);
            }
            foreach (var k in st.kids) CloneTree(k.go, t, map, from);
            return g;
        }
        /// <summary>
        /// Every instance field declared below Component is copied, private and non-serialized ones
        /// included, unlike Unity, which copies only serialized fields. References into the cloned
        /// tree are remapped, but an object of a plain class held in a field is shared with the
        /// source rather than copied, as Unity does for serializable classes.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(all)) f.SetValue(dst, Remap(f.GetValue(src), map));
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
            if (v is Array a && a.Rank == 1)
            {
                var b = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object exists) { return !Dead(exists); }
        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null || (object)y == null) return Dead(x) && Dead(y);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
        public override int GetHashCode() { return id; }
        /// <summary>
        /// Gives the short type name, as "Main (Camera)", where Unity writes the
        /// namespace-qualified name, as "Main (UnityEngine.Camera)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, onEnabled;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        /// <summary>
        /// Read-only here, while Unity's Component.tag also has a setter.
        /// </summary>
        public string tag { get { return go.tag; } }
        public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
        public Camera camera { get { return go.GetComponent<Camera>(); } }
        public Animation animation { get { return go.GetComponent<Animation>(); } }
        public Collider collider { get { return go.GetComponent<Collider>(); } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { var a = go.GetComponentsInChildren<T>(false); return a.Length > 0 ? a[0] : default(T); }
        public Component GetComponentInChildren(Type t) { var a = go.GetComponentsInChildren(t); return a.Length > 0 ? a[0] : null; }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public Component[] GetComponentsInChildren(Type t) { return go.GetComponentsInChildren(t); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (destroyed || (object)go == null || Engine.building || !go.activeInHierarchy) return;
                if (value) Engine.Wake(this);
                else if (onEnabled) { onEnabled = false; Engine.Call(this, "OnDisable"); }
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, false, null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var co in Engine.routines) { if (co.owner == this && co.method == methodName) co.done = true; }
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Engine.routines) { if (co.owner == this && co.routine == routine) co.done = true; }
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, keep;
        readonly Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.gos.Add(this);
            tr = new Transform();
            Attach(tr);
        }
        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            Engine.comps.Add(c);
            if (Engine.building) Engine.deferred.Add(c);
        }
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && ((object)tr.par == null || tr.par.go.activeInHierarchy); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (destroyed || was == activeInHierarchy) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) { if (c is T t) return t; }
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) { if (type.IsInstanceOfType(c)) return c; }
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in comps)
                for (var t = c.GetType(); t != null; t = t.BaseType) { if (t.Name == type) return c; }
            return null;
        }
        void Collect(Type type, bool inactive, bool deep, List<Component> into)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in comps) { if (type.IsInstanceOfType(c)) into.Add(c); }
            if (deep) foreach (var k in tr.kids) k.go.Collect(type, inactive, true, into);
        }
        Component[] Typed(Type type, List<Component> list)
        {
            var a = (Component[])Array.CreateInstance(type, list.Count);
            list.CopyTo(a);
            return a;
        }
        T[] Typed<T>(List<Component> list) { return list.ConvertAll(c => (T)(object)c).ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<Component>();
            Collect(typeof(T), includeInactive, true, list);
            return Typed<T>(list);
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, true, list);
            return Typed(type, list);
        }
        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            Collect(type, true, false, list);
            return Typed(type, list);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<Component>();
            Collect(typeof(T), true, false, list);
            return Typed<T>(list);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (!Engine.building && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            var path = name.Trim('/').Split('/');
            foreach (var g in Engine.gos)
            {
                if (!g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
                var t = g.tr;
                int i = path.Length - 1;
                for (; i >= 0 && (object)t != null && t.go.name == path[i]; i--) t = t.par;
                if (i < 0 && (!name.StartsWith("/") || (object)t == null)) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            var a = FindGameObjectsWithTag(tag);
            return a.Length > 0 ? a[0] : null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, and null from
        /// FindGameObjectWithTag, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.gos.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
        public void SendMessage(string methodName) { Engine.Send(this, methodName, false, null); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, true, value); }
    }
}
