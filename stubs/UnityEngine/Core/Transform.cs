// Stand-in for Unity's UnityEngine.Transform, RectTransform and RectTransformUtility (the engine is
// not on this machine). Positions are plain state: the world values follow from the parent's
// position, rotation and scale; a rect follows from the parent's rect, the anchors and the pivot.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal virtual Vector3 LocalPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localPosition { get { return LocalPosition; } set { LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get
            {
                if (ReferenceEquals(m_Parent, null)) return LocalPosition;
                return m_Parent.position + m_Parent.rotation * Mul(m_Parent.lossyScale, LocalPosition);
            }
            set
            {
                if (ReferenceEquals(m_Parent, null)) { LocalPosition = value; return; }
                LocalPosition = Div(Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale);
            }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); }
        }

        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

        public void Rotate(Vector3 eulerAngles) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        // In the object's own axes, as Unity's default Space.Self.
        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        internal void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            for (Transform t = parent; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own children.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (!ReferenceEquals(m_Parent, null)) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (!ReferenceEquals(parent, null)) parent.m_Children.Add(this);
            if (worldPositionStays)
            {
                localScale = ReferenceEquals(parent, null) ? worldScale : Div(worldScale, parent.lossyScale);
                rotation = worldRotation;
                position = worldPosition;
            }
            EngineLoop.SyncTree(m_GameObject);
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        // A path of child names ("a/b"); inactive children are found too.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part) { next = child; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        // Unity 4 name of Find.
        public Transform FindChild(string name) { return Find(name); }

        public void SetAsLastSibling()
        {
            if (ReferenceEquals(m_Parent, null)) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        // Walks the children by index, as Unity does.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }

        internal virtual void CopyFrom(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }

        private static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
        }

        private static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    }

    public class RectTransform : Transform
    {
        private Vector2 m_AnchoredPosition;
        private float m_LocalZ;
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        // The size is the anchors' share of the parent's size plus sizeDelta; the pivot sits at 0,0.
        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta;
                RectTransform parentRect = m_Parent as RectTransform;
                if (!ReferenceEquals(parentRect, null))
                {
                    Rect p = parentRect.rect;
                    size.x += p.width * (m_AnchorMax.x - m_AnchorMin.x);
                    size.y += p.height * (m_AnchorMax.y - m_AnchorMin.y);
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // Where anchoredPosition 0,0 lies in the parent's space: between the anchors, by the pivot.
        private Vector2 AnchorReference
        {
            get
            {
                RectTransform parentRect = m_Parent as RectTransform;
                if (ReferenceEquals(parentRect, null)) return Vector2.zero;
                Rect p = parentRect.rect;
                float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
                float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
                return new Vector2(p.min.x + p.width * ax, p.min.y + p.height * ay);
            }
        }

        internal override Vector3 LocalPosition
        {
            get
            {
                Vector2 reference = AnchorReference;
                return new Vector3(reference.x + m_AnchoredPosition.x, reference.y + m_AnchoredPosition.y, m_LocalZ);
            }
            set
            {
                Vector2 reference = AnchorReference;
                m_AnchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
                m_LocalZ = value.z;
            }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            RectTransform o = other as RectTransform;
            if (ReferenceEquals(o, null)) return;
            m_AnchoredPosition = o.m_AnchoredPosition;
            m_LocalZ = o.m_LocalZ;
            m_AnchorMin = o.m_AnchorMin;
            m_AnchorMax = o.m_AnchorMax;
            m_Pivot = o.m_Pivot;
            m_SizeDelta = o.m_SizeDelta;
        }
    }

    public static class RectTransformUtility
    {
        // The screen point on the rectangle's plane; with a camera, through the camera's mapping.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector3 p = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            worldPoint = new Vector3(p.x, p.y, rect.position.z);
            // This always returns true and casts no ray, unlike Unity, which casts a ray from the
            // camera onto the rectangle's plane and returns false when the ray misses it.
            return true;
        }
    }
}
