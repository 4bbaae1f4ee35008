/*
 * A list row that turns yellow when selected and white when not. A pointer click on the row passes
 * the row itself to EventClickAction, and the list's OnClickElement subscribes to that event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ElementFieldBehaivour : MonoBehaviour, IPointerClickHandler { 
    [HideInInspector]
	public Action<ElementFieldBehaivour> EventClickAction;
    private Image m_Image;

    public void Select(bool value)
    {
        if(value)
        {
            m_Image.color = Color.yellow;
        } else
        {
            m_Image.color = Color.white;
        }
    }

    void Awake () 
    {
        // Select reads this Image, so it must be fetched before any row is selected.
        m_Image = gameObject.GetComponent<Image>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        EventClickAction.SafeInvoke(this);
    }
}
