// Stand-in for UnityEngine.Transform and RectTransform (local pose composed through the parent chain), not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform par;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }

        public Quaternion localRotation { get { return lr; } set { lr = value; } }

        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return (object)par == null ? lp : par.TransformPoint(lp); }
            set { lp = (object)par == null ? value : par.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)par == null ? lr : par.rotation * lr; }
            set { lr = (object)par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return par; } set { SetParent(value, true); } }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == (object)par) return;
            Vector3 wp = position, ws = lossy;
            Quaternion wr = rotation;
            if ((object)par != null) par.children.Remove(this);
            par = p;
            if ((object)p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 s = (object)p == null ? Vector3.one : p.lossy;
                ls = new Vector3(D(ws.x, s.x), D(ws.y, s.y), D(ws.z, s.z));
            }
            Engine.Reparented(go);
        }

        /// <summary>
        /// This is the per-axis product of the local scales up the parent chain and ignores
        /// rotation, so under a rotated parent with non-uniform scale it can differ from Unity's
        /// lossyScale.
        /// </summary>
        internal Vector3 lossy
        {
            get
            {
                Vector3 s = (object)par == null ? Vector3.one : par.lossy;
                return new Vector3(s.x * ls.x, s.y * ls.y, s.z * ls.z);
            }
        }

        internal Vector3 TransformPoint(Vector3 v)
        {
            Vector3 p = lp + lr * new Vector3(v.x * ls.x, v.y * ls.y, v.z * ls.z);
            return (object)par == null ? p : par.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 v)
        {
            Vector3 p = Quaternion.Inverse(lr) * (((object)par == null ? v : par.InverseTransformPoint(v)) - lp);
            return new Vector3(D(p.x, ls.x), D(p.y, ls.y), D(p.z, ls.z));
        }

        // A zero scale maps everything to the origin; dividing by it gives 0 instead of NaN.
        static float D(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition { get { return new Vector2(lp.x, lp.y); } set { lp = new Vector3(value.x, value.y, lp.z); } }
    }
}
