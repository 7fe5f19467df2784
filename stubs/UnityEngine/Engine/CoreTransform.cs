// Stand-in for the Unity engine's Transform and RectTransform (hierarchy, local/world placement, UI rectangles).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = new Quaternion(0, 0, 0, 1);
        internal Vector3 ls = new Vector3(1, 1, 1);

        internal virtual Vector3 LP { get => lp; set => lp = value; }

        public Vector3 localPosition { get => LP; set => LP = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        /// <summary>
        /// This stub multiplies the scales axis by axis and ignores rotation; Unity derives this
        /// value from the world matrix, so the results differ under a rotated parent with
        /// non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => p == null ? ls : Mul(p.lossyScale, ls);
        public Vector3 position
        {
            get => p == null ? LP : p.TransformPoint(LP);
            set => LP = p == null ? value : p.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => p == null ? lr : QMul(p.rotation, lr);
            set => lr = p == null ? value : QMul(QInv(p.rotation), value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 right => QRot(rotation, new Vector3(1, 0, 0));
        public Vector3 up => QRot(rotation, new Vector3(0, 1, 0));
        public Vector3 forward => QRot(rotation, new Vector3(0, 0, 1));

        public Vector3 TransformPoint(Vector3 v)
        {
            var w = Add(QRot(lr, Mul(ls, v)), LP);
            return p == null ? w : p.TransformPoint(w);
        }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            if (p != null) v = p.InverseTransformPoint(v);
            var d = QRot(QInv(lr), new Vector3(v.x - LP.x, v.y - LP.y, v.z - LP.z));
            return new Vector3(Div(d.x, ls.x), Div(d.y, ls.y), Div(d.z, ls.z));
        }
        public Vector3 TransformDirection(Vector3 v) => QRot(rotation, v);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position = Add(position, relativeTo == Space.Self ? TransformDirection(translation) : translation);
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = QMul(lr, q); else rotation = QMul(q, rotation);
        }

        public Transform parent { get => p; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.p != null) t = t.p; return t; } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
        public bool IsChildOf(Transform parent) { for (var t = this; t != null; t = t.p) if (t == parent) return true; return false; }
        /// <summary>
        /// For a root, this stub gives the index in Engine.objects, which the GameObject
        /// constructor fills with child objects as well; Unity counts only the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => p == null ? Engine.objects.IndexOf(go) : p.kids.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // For a root object this stub does nothing; Unity reorders the scene's root objects.
            if (p == null) return;
            p.kids.Remove(this);
            p.kids.Insert(Math.Max(0, Math.Min(index, p.kids.Count)), this);
        }

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == p && (object)parent == p) return;
            if (parent != null && parent.IsChildOf(this)) { Debug.LogError("Cannot parent a transform to its own child"); return; }
            bool was = go.activeInHierarchy;
            Vector3 wp = position, wsc = lossyScale; Quaternion wr = rotation;
            p?.kids.Remove(this);
            p = parent;
            p?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var s = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                ls = new Vector3(Div(wsc.x, s.x), Div(wsc.y, s.y), Div(wsc.z, s.z));
            }
            if (was != go.activeInHierarchy) Engine.ActiveChanged(go, !was);
        }

        public Transform Find(string name)
        {
            var parts = name.Split('/');
            return Find(this, parts, 0);
        }
        static Transform Find(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t;
            if (parts[i].Length == 0) return Find(t, parts, i + 1);
            foreach (var k in t.kids)
                if (k.go.nm == parts[i]) { var r = Find(k, parts, i + 1); if (r != null) return r; }
            return null;
        }
        public Transform FindChild(string name) => Find(name);

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        internal static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        internal static Quaternion QInv(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        internal static Quaternion QMul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        internal static Vector3 QRot(Quaternion q, Vector3 v)
        {
            var r = QMul(QMul(q, new Quaternion(v.x, v.y, v.z, 0)), QInv(q));
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 ap, amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f), pv = new Vector2(0.5f, 0.5f), sd = new Vector2(100, 100);
        float z;

        public Vector2 anchoredPosition { get => ap; set => ap = value; }
        public Vector3 anchoredPosition3D { get => new Vector3(ap.x, ap.y, z); set { ap = new Vector2(value.x, value.y); z = value.z; } }
        public Vector2 pivot { get => pv; set => pv = value; }
        public Vector2 sizeDelta { get => sd; set => sd = value; }
        public Vector2 offsetMin
        {
            get => new Vector2(ap.x - sd.x * pv.x, ap.y - sd.y * pv.y);
            set { var d = new Vector2(value.x - offsetMin.x, value.y - offsetMin.y); sd = new Vector2(sd.x - d.x, sd.y - d.y); ap = new Vector2(ap.x + d.x * (1 - pv.x), ap.y + d.y * (1 - pv.y)); }
        }
        public Vector2 offsetMax
        {
            get => new Vector2(ap.x + sd.x * (1 - pv.x), ap.y + sd.y * (1 - pv.y));
            set { var d = new Vector2(value.x - offsetMax.x, value.y - offsetMax.y); sd = new Vector2(sd.x + d.x, sd.y + d.y); ap = new Vector2(ap.x + d.x * pv.x, ap.y + d.y * pv.y); }
        }
        public Rect rect { get { var s = Size(); return new Rect(-pv.x * s.x, -pv.y * s.y, s.x, s.y); } }


        Vector2 ParentSize() => p is RectTransform r ? r.Size() : new Vector2(Screen.width, Screen.height);
        Vector2 Size() { var ps = ParentSize(); return new Vector2(ps.x * (amax.x - amin.x) + sd.x, ps.y * (amax.y - amin.y) + sd.y); }
        Vector2 AnchorRef()
        {
            if (!(p is RectTransform r)) return new Vector2(0, 0);
            var pr = r.rect;
            return new Vector2(pr.x + pr.width * (amin.x + (amax.x - amin.x) * pv.x), pr.y + pr.height * (amin.y + (amax.y - amin.y) * pv.y));
        }
        internal override Vector3 LP
        {
            get { var a = AnchorRef(); return new Vector3(a.x + ap.x, a.y + ap.y, z); }
            set { var a = AnchorRef(); ap = new Vector2(value.x - a.x, value.y - a.y); z = value.z; }
        }
        internal void CopyRect(RectTransform o) { ap = o.ap; amin = o.amin; amax = o.amax; pv = o.pv; sd = o.sd; z = o.z; }
    }
}
