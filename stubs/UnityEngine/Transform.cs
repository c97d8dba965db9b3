// Part of the Unity engine stand-in: Transform and RectTransform (hierarchy, local and world placement, UI rects).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        /// <summary>The euler angles last set, returned as set (Unity keeps them the same way).</summary>
        internal Vector3? m_EulerHint;

        internal Transform() { }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

        public int childCount { get { return m_Children.Count; } }

        /// <summary>Past the last child of a scene object, the children the scene would have held are made as placeholders.</summary>
        public Transform GetChild(int index)
        {
            if (index >= 0 && m_GameObject.m_Kind > 0)
                while (m_Children.Count <= index) StandIn.Placeholder("Child" + m_Children.Count, this);
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>Finds a child by a path of names (inactive ones too); on a scene object the missing part of
        /// the path is made as placeholders.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children) if (c.m_GameObject.m_Name == part) { next = c; break; }
                if (next == null)
                {
                    if (t.m_GameObject.m_Kind == 0) return null;
                    next = StandIn.Placeholder(part, t).m_Transform;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent) if (t == parent) return true;
            return false;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Moves this under p (null: to the roots) as its last child, keeping the world placement when worldPositionStays.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make " + m_GameObject.m_Name + " a child of its own child."); return; }
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this); else StandIn.s_Roots.Remove(go);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this); else if (!go.m_Asset) StandIn.s_Roots.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (was && !now) StandIn.Deactivate(go);
            if (!was && now) StandIn.Activate(go);
        }

        public int GetSiblingIndex()
        {
            if (m_Parent != null) return m_Parent.m_Children.IndexOf(this);
            return StandIn.s_Roots.IndexOf(m_GameObject);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, whereas Unity also reorders root objects among
            // the scene's roots.
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }


        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; m_EulerHint = null; } }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_EulerHint ?? m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); m_EulerHint = value; }
        }

        public Vector3 eulerAngles
        {
            get { return m_Parent == null ? localEulerAngles : rotation.eulerAngles; }
            set { if (m_Parent == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        /// <summary>World scale, ignoring the skew of rotated non-uniform parents as Unity does.</summary>
        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null) return m_LocalScale;
                Vector3 p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalPosition + m_LocalRotation * new Vector3(m_LocalScale.x * p.x, m_LocalScale.y * p.y, m_LocalScale.z * p.z);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        /// <summary>Moves by translation given in local axes (Space.Self).</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }

        /// <summary>Rotates a direction from local to world space (scale plays no part).</summary>
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
    }

    /// <summary>UI placement: anchors, pivot and size relative to the parent's rect (a root with a Canvas spans the screen).</summary>
    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
        public Vector2 pivot { get { return m_Pivot; } set { Vector2 a = anchoredPosition; m_Pivot = value; anchoredPosition = a; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        /// <summary>The pivot's position relative to the anchor reference point.</summary>
        public Vector2 anchoredPosition
        {
            get { Vector2 r = AnchorReference(); return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y); }
            set { Vector2 r = AnchorReference(); m_LocalPosition = new Vector3(r.x + value.x, r.y + value.y, m_LocalPosition.z); }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta;
                if (m_Parent == null && m_GameObject.GetComponents<Canvas>().Length > 0) size = new Vector2(Screen.width, Screen.height);
                else
                {
                    RectTransform p = m_Parent as RectTransform;
                    if (p != null)
                    {
                        Rect pr = p.rect;
                        size += new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x), pr.height * (m_AnchorMax.y - m_AnchorMin.y));
                    }
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        Vector2 AnchorReference()
        {
            RectTransform p = m_Parent as RectTransform;
            if (p == null) return Vector2.zero;
            Rect pr = p.rect;
            return new Vector2(pr.x + pr.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                               pr.y + pr.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
        }

        /// <summary>Anchors this to one edge of the parent, inset from it, with the given size along that axis.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool vertical = edge == Edge.Top || edge == Edge.Bottom;
            bool far = edge == Edge.Top || edge == Edge.Right;
            float anchor = far ? 1f : 0f;
            Vector2 a = anchoredPosition;
            if (vertical) { m_AnchorMin.y = anchor; m_AnchorMax.y = anchor; m_SizeDelta.y = size; }
            else { m_AnchorMin.x = anchor; m_AnchorMax.x = anchor; m_SizeDelta.x = size; }
            float p = vertical ? m_Pivot.y : m_Pivot.x;
            float offset = far ? -inset - size * (1f - p) : inset + size * p;
            if (vertical) a.y = offset; else a.x = offset;
            anchoredPosition = a;
        }
    }
}
