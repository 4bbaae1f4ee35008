/*
 * Builds a horizontal scroll list by cloning a template element. On Start, the subclass gives the
 * element count, the content rect is widened to fit that many elements plus spacing, and the
 * clones are placed left to right from the content's centre.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public abstract class UIScrollListController : MonoBehaviour
{
	
	protected abstract int CalcScrollListElementsCount();
	
	[SerializeField]
	protected float _spacingElements = 10;

	/// <summary>
	/// Скроллы
	/// </summary>
	[SerializeField] protected GameObject _contentElement;
    [SerializeField] protected GameObject _content;
    [SerializeField] protected ScrollRect _scrollRect;


	
	/// <summary>
	/// Holds the clones from the last fill. It is cleared before each fill.
	/// </summary>
	protected List<GameObject> _elementsList = new List<GameObject>();


    public void Start()
    {
        Init();
    }
	
	protected virtual void Init()
	{
		//Определяет число элементов
		var elementsQuantity = this.CalcScrollListElementsCount();
		
		
		this.ConfigurateContentTransformRect(elementsQuantity);
		
		this.FillScrollList(elementsQuantity);
	}
	
	/// <summary>
	/// Sets the content to zero width and to the scroll view's height, so the widening below starts
	/// from nothing.
	/// </summary>
	private void ResetContentTransfornRect()
	{
		var scrollViewRectTransform = this._scrollRect.gameObject.GetComponent<RectTransform>();
		var contentRectTransform = this._content.GetComponent<RectTransform>();
		
		contentRectTransform.SetSize(0, scrollViewRectTransform.GetHeight());
	}
	
	/// <summary>
	/// Width = n × (element width + spacing) + spacing. Example: 3 elements 100 wide with spacing
	/// 10 give 340. A count of zero or less leaves the content unchanged.
	/// </summary>
	private void ConfigurateContentTransformRect(int elementsQuantity)
	{
		if (elementsQuantity <= 0) {
			return;
		}
		
		this.ResetContentTransfornRect();
		
		var content = this._content.GetComponent<RectTransform>();
		var contentElement = this._contentElement.GetComponent<RectTransform>();
		
		float contentElementWidth = contentElement.GetWidth();
		
		for (var i = 0; i < elementsQuantity; i++)
		{
			content.SetWidth(content.GetWidth() + this._spacingElements
				                       + contentElementWidth);
		}
		
		content.SetWidth(content.GetWidth() + this._spacingElements);
	}
	
	protected virtual void FillScrollList(int elementsQuantity)
	{
		var contentElement = this._contentElement.GetComponent<RectTransform>();
		var content = this._content.GetComponent<RectTransform>();
		
		this._elementsList.Clear();
		
		// The first position is half the difference between the element and content widths, plus
		// one spacing. With the numbers above, (100 − 340)/2 + 10 = −110, and the next elements go
		// to 0 and 110, each one width plus spacing further on.
		float offsetX = (contentElement.GetWidth() - content.GetWidth()) / 2 + this._spacingElements;
		for (var i = 0; i < elementsQuantity; i++)
        {        
			var contentElementObject = this.CreateNewContentElement ();
            //设置位置
			contentElementObject.GetComponent<RectTransform>().SetPosition(offsetX, 0);

			this._elementsList.Add(contentElementObject);
			
			offsetX += contentElement.GetWidth() + this._spacingElements;
		}
    }


	
	/// <summary>
	/// The clone is activated after reparenting, so the template itself can stay inactive in the
	/// scene.
	/// </summary>
	protected GameObject CreateNewContentElement()
	{
		GameObject gameObj = Instantiate(this._contentElement) as GameObject;
		gameObj.transform.SetParent(this._content.transform);
		gameObj.SetActive(true);

		return gameObj;
	}
}
