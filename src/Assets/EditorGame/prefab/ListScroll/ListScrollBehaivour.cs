/*
 * Lists level files as selectable rows in a scroll view and relays the new and edit actions to
 * whoever set the callbacks. AddElement clones the row prefab under the content grid and
 * subscribes OnClickElement to the row's click event. The first click on a row highlights it and
 * un-highlights the previous one, and a second click on the same row fires the edit callback.
 * ReorientView resets the scroll position and sizes the grid to its row count, and ClearContent
 * removes every row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.EditorGame.prefab.ListScroll
{
    public class LevelFileInfo
    {
        public Level Level;
        public string Path;

        public LevelFileInfo(Level level, string path)
        {
            this.Level = level;
            Path = path;
        }
    }
}

public class ListScrollBehaivour : MonoBehaviour {
    public GameObject ContentGrid;
    public GameObject ElementField;
    [HideInInspector]
    public Action EventClickEdit;
    [HideInInspector]
    public Action EventClickNew;

    public Scrollbar ScrollBar;

    private ElementFieldBehaivour _selectedElement;

    private RectTransform m_ContentRectTrans;

    void Awake()
    {
        m_ContentRectTrans = ContentGrid.GetComponent<RectTransform>();
    }

    public void OnClickNew()
    {
        EventClickNew.SafeInvoke();
    }

    public void OnClickEdit()
    {
        EventClickEdit.SafeInvoke();
    }

    /// <summary>
    /// A click on the row that is already selected counts as a request to edit it, so the selection
    /// does not change.
    /// </summary>
    public void OnClickElement(ElementFieldBehaivour element)
    {
        if ( _selectedElement != null)
        {
            if(_selectedElement == element)
            {
                 EventClickEdit.SafeInvoke();
                return;
            } else
            {
                _selectedElement.Select(false);
            }
           
        }

        element.Select(true);
        _selectedElement = element;
    }

    public ElementFieldBehaivour SelectedElement
    {
        get { return _selectedElement; }
    }

    /// <summary>
    /// Pins the grid to its top-left corner and gives it 50 units of height per child, so 4 rows
    /// give a 230 by 200 size.
    /// </summary>
    public void ReorientView()
    {
        ScrollBar.value = 0;
        this.m_ContentRectTrans.pivot = new Vector2(0, 1);
        this.m_ContentRectTrans.anchoredPosition = new Vector2(5, -5);
        int count = m_ContentRectTrans.transform.childCount;
        m_ContentRectTrans.sizeDelta = new Vector2(230, 50 * count);
    }

    public void AddElement(string nameFile)
    {
        GameObject element = Instantiate(ElementField) as GameObject;
        element.transform.SetParent(ContentGrid.transform);
        Text txtField = element.GetComponentInChildren<Text>();
        txtField.text = nameFile;
        element.name = nameFile;

        var elField = element.GetComponent<ElementFieldBehaivour>();
        elField.EventClickAction += OnClickElement;
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so childCount and the child indices stay
    /// the same while the loop runs.
    /// </summary>
    public void ClearContent()
    {
        int count = ContentGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            var child = ContentGrid.transform.GetChild(i).gameObject;
            Destroy(child);
        }
    }
}
