// Stand-in for Unity's UnityEngine.UI.ScrollRect (the engine is not on this machine). A drag moves
// the content with the pointer and keeps it within the view (no inertia and no elastic overshoot).
// The view is this object's own rectangle; the content is expected to be a child laid in the same
// frame (directly, or through a viewport that fills this rectangle).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        private Vector2 m_PointerStartPosition;
        private Vector3 m_ContentStartPosition;
        private bool m_Dragging;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        // 0 when the content's left (bottom) edge is at the view's, 1 when its right (top) edge is.
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalizedPosition(0), GetNormalizedPosition(1)); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || m_Content == null)
                return;
            m_PointerStartPosition = eventData.position;
            m_ContentStartPosition = m_Content.localPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || m_Content == null)
                return;
            // Screen pixels to the view's local units; content that fits in the view does not move.
            Vector2 delta = eventData.position - m_PointerStartPosition;
            Vector3 scale = transform.lossyScale;
            for (int axis = 0; axis < 2; axis++)
            {
                if (!(axis == 0 ? m_Horizontal : m_Vertical) || Get(scale, axis) == 0f || HiddenLength(axis) <= 0f)
                    continue;
                SetContentAxis(axis, Get(m_ContentStartPosition, axis) + Get(delta, axis) / Get(scale, axis));
                SetNormalizedPosition(Mathf.Clamp(GetNormalizedPosition(axis), 0f, 1f), axis);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        protected virtual void LateUpdate()
        {
        }

        private bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        private static float Get(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        // The content's lower edge in the view's local space.
        private float ContentMin(int axis)
        {
            return Get(m_Content.localPosition, axis) + Get(m_Content.rect.min, axis) * Get(m_Content.localScale, axis);
        }

        // How much of the content lies outside the view.
        private float HiddenLength(int axis)
        {
            return Get(m_Content.rect.size, axis) * Get(m_Content.localScale, axis) - Get(((RectTransform)transform).rect.size, axis);
        }

        private float GetNormalizedPosition(int axis)
        {
            if (m_Content == null)
                return 0f;
            float viewMin = Get(((RectTransform)transform).rect.min, axis);
            float hidden = HiddenLength(axis);
            if (hidden <= 0f)
                return viewMin > ContentMin(axis) ? 1f : 0f;
            return (viewMin - ContentMin(axis)) / hidden;
        }

        // Content that fits in the view has nothing to scroll and stays where it is.
        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
                return;
            float hidden = HiddenLength(axis);
            if (hidden <= 0f)
                return;
            float viewMin = Get(((RectTransform)transform).rect.min, axis);
            SetContentAxis(axis, Get(m_Content.localPosition, axis) + viewMin - value * hidden - ContentMin(axis));
        }

        private void SetContentAxis(int axis, float value)
        {
            Vector3 position = m_Content.localPosition;
            if (axis == 0)
                position.x = value;
            else
                position.y = value;
            m_Content.localPosition = position;
        }
    }
}
