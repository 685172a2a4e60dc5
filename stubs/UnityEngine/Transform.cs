// Stand-in for the Unity engine (UnityEngine): Transform, a parent/child hierarchy with local and world pose.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls;
        internal Quaternion lr;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Transform() { lr.w = 1; ls = V(1, 1, 1); }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return ToEuler(lr); } set { lr = Euler(value); } }
        public Vector3 position
        {
            get { return (object)par == null ? lp : par.ToWorld(lp); }
            set { lp = (object)par == null ? value : par.ToLocal(value); }
        }
        public Quaternion rotation
        {
            get { return (object)par == null ? lr : Mul(par.rotation, lr); }
            set { lr = (object)par == null ? value : Mul(Inv(par.rotation), value); }
        }
        public Vector3 eulerAngles { get { return ToEuler(rotation); } set { rotation = Euler(value); } }
        public Vector3 lossyScale
        {
            get { var s = (object)par == null ? V(1, 1, 1) : par.lossyScale; return V(s.x * ls.x, s.y * ls.y, s.z * ls.z); }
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
                var ps = (object)par == null ? V(1, 1, 1) : par.lossyScale;
                ls = V(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                if (was && !go.activeInHierarchy) Engine.Deactivate(go);
                else if (!was && go.activeInHierarchy) Engine.Activate(go);
            }
        }
        public Transform root { get { return (object)par == null ? this : par.root; } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }
        public Transform Find(string name) { return FindChild(name); }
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
            Vector3 p = position, q = target.position;
            var f = Norm(V(q.x - p.x, q.y - p.y, q.z - p.z));
            if (f.x == 0 && f.y == 0 && f.z == 0) return;
            var r = Norm(Cross(V(0, 1, 0), f));
            if (r.x == 0 && r.y == 0 && r.z == 0) r = V(1, 0, 0);
            var u = Cross(f, r);
            rotation = FromAxes(r, u, f);
        }

        Vector3 ToWorld(Vector3 p)
        {
            var r = Rot(lr, V(p.x * ls.x, p.y * ls.y, p.z * ls.z));
            var w = V(r.x + lp.x, r.y + lp.y, r.z + lp.z);
            return (object)par == null ? w : par.ToWorld(w);
        }
        Vector3 ToLocal(Vector3 p)
        {
            var q = (object)par == null ? p : par.ToLocal(p);
            var r = Rot(Inv(lr), V(q.x - lp.x, q.y - lp.y, q.z - lp.z));
            return V(Div(r.x, ls.x), Div(r.y, ls.y), Div(r.z, ls.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        static Vector3 V(float x, float y, float z) { var v = new Vector3(); v.x = x; v.y = y; v.z = z; return v; }
        static Quaternion Q(double x, double y, double z, double w)
        {
            var q = new Quaternion();
            q.x = (float)x; q.y = (float)y; q.z = (float)z; q.w = (float)w;
            return q;
        }
        static Quaternion Inv(Quaternion q) { return Q(-q.x, -q.y, -q.z, q.w); }
        static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return Q(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        static Vector3 Rot(Quaternion q, Vector3 v)
        {
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return V(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
        }
        static Vector3 Cross(Vector3 a, Vector3 b) { return V(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        static Vector3 Norm(Vector3 v)
        {
            float m = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return m < 1e-6f ? V(0, 0, 0) : V(v.x / m, v.y / m, v.z / m);
        }
        // Unity's order: z, then x, then y.
        static Quaternion Euler(Vector3 e)
        {
            double h = Math.PI / 360;
            var qx = Q(Math.Sin(e.x * h), 0, 0, Math.Cos(e.x * h));
            var qy = Q(0, Math.Sin(e.y * h), 0, Math.Cos(e.y * h));
            var qz = Q(0, 0, Math.Sin(e.z * h), Math.Cos(e.z * h));
            return Mul(Mul(qy, qx), qz);
        }
        static Vector3 ToEuler(Quaternion q)
        {
            double sx = 2 * (q.w * q.x - q.y * q.z), x, y, z = 0;
            if (Math.Abs(sx) < 0.99999)
            {
                x = Math.Asin(sx);
                y = Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
                z = Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
            }
            else
            {
                x = Math.PI / 2 * Math.Sign(sx);
                y = Math.Atan2(-2 * (q.x * q.z - q.w * q.y), 1 - 2 * (q.y * q.y + q.z * q.z));
            }
            return V(Deg(x), Deg(y), Deg(z));
        }
        static float Deg(double r)
        {
            float d = (float)(r * 180 / Math.PI % 360);
            if (d < 0) d += 360;
            return d >= 360 ? 0 : d;
        }
        static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
        {
            double t = r.x + u.y + f.z, s;
            if (t > 0) { s = Math.Sqrt(t + 1) * 2; return Q((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
            if (r.x > u.y && r.x > f.z) { s = Math.Sqrt(1 + r.x - u.y - f.z) * 2; return Q(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
            if (u.y > f.z) { s = Math.Sqrt(1 + u.y - r.x - f.z) * 2; return Q((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
            s = Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return Q((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
        }
    }
}
