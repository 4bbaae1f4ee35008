/*
 * Lets the user drag this UI element across its parent rectangle while the grab point stays under
 * the cursor. OnBeginDrag brings the element to the front, attaches an IgnoreRaycast component for
 * the drag, and records the offset between the element and the pointer. OnDrag and
 * SetDraggedPosition reapply that offset, and OnEndDrag removes the added component. The object is
 * also marked to survive scene loads.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll
{
    class DragDalrivio : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private GameObject m_DraggingObj;
        private RectTransform m_DraggingRect;
        private RectTransform m_DraggingPlane;
        private IgnoreRaycast m_IgnoreRaycast;
        private Vector2 Offset = new Vector2();

        void Start()
        {
            DontDestroyOnLoad(this.gameObject);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            this.m_DraggingObj = this.gameObject;
            // Moving to the last sibling makes the element draw over its siblings while it is
            // dragged.
            this.m_DraggingObj.transform.SetAsLastSibling();
            this.m_IgnoreRaycast = this.m_DraggingObj.AddComponent<IgnoreRaycast>();

            this.m_DraggingRect = this.gameObject.GetComponent<RectTransform>();
            this.m_DraggingPlane = this.gameObject.transform.parent.GetComponent<RectTransform>();
            Vector3 globalMousePos;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(this.m_DraggingPlane,
                eventData.position, eventData.pressEventCamera, out globalMousePos))
            {
                // Example: an element at (100, 50) grabbed at (110, 40) gives offset (-10, 10). If
                // the point does not map, the previous offset, zero at first, stays.
                this.Offset.x = this.m_DraggingRect.position.x - globalMousePos.x;
                this.Offset.y = this.m_DraggingRect.position.y - globalMousePos.y;
            }
            this.SetDraggedPosition(eventData);
        }

        public void OnDrag(PointerEventData data)
        {
            if (this.m_DraggingObj != null)
            {
                this.SetDraggedPosition(data);
            }
        }

        private void SetDraggedPosition(PointerEventData eventData)
        {
            Vector3 globalMousePos;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(this.m_DraggingPlane,
                eventData.position, eventData.pressEventCamera, out globalMousePos))
            {
                globalMousePos.x = globalMousePos.x + this.Offset.x;
                globalMousePos.y = globalMousePos.y + this.Offset.y;
                this.m_DraggingRect.position = globalMousePos;
            }

        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (this.m_IgnoreRaycast != null)
            {
                Destroy(this.m_IgnoreRaycast);
            }
        }
    }
}
