// Stand-in for the Unity engine (UnityEngine): Transform, a parent/child hierarchy with local and world pose.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls;
        internal Quaternion lr;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Transform() { lr = Quaternion.identity; ls = Vector3.one; }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return (object)par == null ? lp : par.ToWorld(lp); }
            set { lp = (object)par == null ? value : par.ToLocal(value); }
        }
        public Quaternion rotation
        {
            get { return (object)par == null ? lr : par.rotation * lr; }
            set { lr = (object)par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { return (object)par == null ? ls : Vector3.Scale(par.lossyScale, ls); }
        }
        public Transform parent
        {
            get { return par; }
            set
            {
                if (ReferenceEquals(par, value)) return;
                Vector3 wp = position, ws = lossyScale;
                Quaternion wr = rotation;
                bool was = go.activeInHierarchy;
                if ((object)par != null) par.kids.Remove(this);
                par = value;
                if ((object)par != null) par.kids.Add(this);
                position = wp;
                rotation = wr;
                var ps = (object)par == null ? Vector3.one : par.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                if (was && !go.activeInHierarchy) Engine.Deactivate(go);
                else if (!was && go.activeInHierarchy) Engine.Activate(go);
            }
        }
        public Transform root { get { return (object)par == null ? this : par.root; } }
        public int childCount { get { return kids.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException about the child being out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return kids[index]; }
        public Transform FindChild(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.kids.Find(k => k.go.name == part);
                if ((object)t == null) return null;
            }
            return t;
        }
        public void LookAt(Transform target)
        {
            Vector3 f = target.position - position;
            if (f != Vector3.zero) rotation = Quaternion.LookRotation(f, Vector3.up);
        }

        Vector3 ToWorld(Vector3 p)
        {
            var w = lr * Vector3.Scale(p, ls) + lp;
            return (object)par == null ? w : par.ToWorld(w);
        }
        Vector3 ToLocal(Vector3 p)
        {
            var q = (object)par == null ? p : par.ToLocal(p);
            var r = Quaternion.Inverse(lr) * (q - lp);
            return new Vector3(Div(r.x, ls.x), Div(r.y, ls.y), Div(r.z, ls.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
    }
}
