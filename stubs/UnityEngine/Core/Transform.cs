// Stand-in for UnityEngine.Transform and RectTransform: a parent/child tree with local position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        // Adding a RectTransform, any UIBehaviour or a Canvas turns the object's Transform into a RectTransform.
        internal static bool NeedsRect(Type t)
        {
            if (typeof(RectTransform).IsAssignableFrom(t) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(t)) return true;
            for (; t != null; t = t.BaseType) if (t.FullName == "UnityEngine.Canvas") return true;
            return false;
        }
        internal RectTransform MakeRect()
        {
            if (this is RectTransform r0) return r0;
            var r = new RectTransform { m_GameObject = m_GameObject, m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale, m_Parent = m_Parent };
            r.m_Children.AddRange(m_Children);
            foreach (var c in m_Children) c.m_Parent = r;
            if (!(m_Parent is null)) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
            m_GameObject.m_Components[0] = r;
            m_Children.Clear();
            m_Destroyed = true;
            return r;
        }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (var t = p; !(t is null); t = t.m_Parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot parent a transform to itself or its child."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p is null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Lifecycle.RefreshTree(this);
        }
        // Raw re-link without keeping world values or running lifecycle (prefab building, cloning).
        internal void Attach(Transform p)
        {
            if (!(m_Parent is null)) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (!(p is null)) p.m_Children.Add(this);
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Transform root { get { var t = this; while (!(t.m_Parent is null)) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;

        // Finds a direct child by name, or a descendant by a path "A/B"; inactive children too.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_Children) if (c.gameObject.name == part) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            // A transform without a parent keeps its place in this stub, unlike Unity, where
            // SetAsLastSibling moves a root transform to the end of its scene's root objects.
            if (m_Parent is null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; } }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
            return m_Parent is null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(m_LocalRotation) * ((m_Parent is null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        // The translation is in world axes (Space has World only).
        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        // The size is sizeDelta plus the anchors' share of a RectTransform parent's size.
        Vector2 ParentSize => m_Parent is RectTransform p ? p.rect.size : Vector2.zero;
        Vector2 Size => m_SizeDelta + Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin);
        public Rect rect { get { var s = Size; return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); } }

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }
    }
}
