/*
 * Moves the DragWindow panel as this object is dragged. When the drag begins it adds IgnoreRaycast
 * to the window and records the offset between the window and the pointer's world point on the
 * parent's plane. Each drag event moves the window to the pointer plus that offset, and the end of
 * the drag removes the IgnoreRaycast.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SDragWindow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	IgnoreRaycast m_IgnoreRaycast = null;

	public GameObject DragWindow;
	private RectTransform m_DraggingRect = null;
	private RectTransform m_DraggingPlane = null;
	private Vector2 Offset = new Vector2();
	
	
    public void OnBeginDrag(PointerEventData eventData)
    {
        // While this is attached, the window's graphics are skipped by UI raycasts.
        m_IgnoreRaycast = DragWindow.AddComponent<IgnoreRaycast>();

        m_DraggingRect = DragWindow.GetComponent<RectTransform>();
        m_DraggingPlane = DragWindow.transform.parent.GetComponent<RectTransform>();

        var worldPointInPlane = Vector3.zero;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, eventData.position, eventData.pressEventCamera, out worldPointInPlane)) {
			// If the window is at x=100 and the pointer at x=80, the offset is 20. A later pointer
			// at x=90 puts the window at 110, so the grab point does not jump.
			Offset.x = m_DraggingRect.position.x - worldPointInPlane.x;
			Offset.y = m_DraggingRect.position.y - worldPointInPlane.y;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_IgnoreRaycast != null)
        {
           Destroy(m_IgnoreRaycast);
        }
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        var worldPointInPlane = Vector3.zero;
        // If the pointer cannot be mapped onto the plane, the window stays where it is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, eventData.position, eventData.pressEventCamera, out worldPointInPlane))
        {
            worldPointInPlane.x += Offset.x;
            worldPointInPlane.y += Offset.y;
            m_DraggingRect.position = worldPointInPlane;
        }
    }
}
