/*
 * Drag handle for one path node in the path editor. Dragging moves the node's UI element across
 * its parent rectangle and redraws the node's lines, while Clicker acts on the node according to
 * the shared edit state. In the remove state the node leaves its path and the drag reference is
 * cleared, so later OnDrag calls do nothing. In the properties state the node becomes the one the
 * property window edits. Node must be assigned before any drag or click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll
{
    public class SDragNode : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private NodeEditor m_Node;
        public NodeEditor Node { set { this.m_Node = value; } get { return this.m_Node; } }
        private GameObject m_DraggingObj;
        private RectTransform m_DraggingRect;
        private RectTransform m_DraggingPlane;
        private IgnoreRaycast m_IgnoreRaycast;
        private Vector2 Offset = new Vector2();

        public void Clicker()
        {
            // States are compared with the string constants of SPathWindow; any other state, such
            // as adding nodes, leaves the node alone.
            if (PathsManager.StateEdit == SPathWindow.RemoveNode)
            {
                this.m_Node.RemoveFromPath();
                this.m_DraggingObj = null;
            }
            else if (PathsManager.StateEdit == SPathWindow.EditProperties)
            {
                SNodePropWindow.CurrentNodeEdit = this.m_Node;
            }

        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            this.m_DraggingObj = this.gameObject;

            this.m_DraggingObj.transform.SetAsLastSibling();
            this.m_IgnoreRaycast = this.m_DraggingObj.AddComponent<IgnoreRaycast>();

            this.m_DraggingRect = this.gameObject.GetComponent<RectTransform>();
            this.m_DraggingPlane = this.gameObject.transform.parent.GetComponent<RectTransform>();
            Vector3 globalMousePos;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(this.m_DraggingPlane,
                eventData.position, eventData.pressEventCamera, out globalMousePos))
            {
                // Storing the element-to-pointer offset keeps the grab point under the cursor
                // instead of snapping the node's pivot to it.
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
                // Lines are redrawn here even when the pointer did not map into the plane and the
                // position stayed unchanged.
                this.m_Node.RedrawLines();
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
                this.Node.RedrawLines();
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
