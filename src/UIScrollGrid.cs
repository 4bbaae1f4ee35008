/*
 * Lays purchase buttons out in a horizontally scrolling grid and snaps scrolling to whole pages.
 * Init creates one copy of the template button per data item, places it, and derives the page step
 * as a fraction of the normalized range. Drag release or the left and right buttons choose a page
 * index, TargetProgress turns it into a position, and Update eases toward it whenever no drag is
 * active.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using AssemblyCSharp;

[System.Serializable]
public class UIScrollGrid : MonoBehaviour
{
  [SerializeField]
  private int _rowCount;
  [SerializeField]
  private int _colCount;
  [SerializeField]
  private RectTransform _content;
  [SerializeField]
  private Image _maskImage;
  [SerializeField]
  private BaseUIPurchaseButton _contentElement;
  [SerializeField]
  private UIScrollRect _scrollRect;
  [SerializeField]
  private Button _leftButton;
  [SerializeField]
  private Button _rightButton;

  public List<BaseUIPurchaseButton> Childrens { get; private set; }

  private int _totalItemCount;
  private float _cellHeight;
  private float _cellWidth;
  /// <summary>
  /// This is the fraction of the normalized horizontal range per page, set in Init.
  /// </summary>
  private float _scrollStep;
  /// <summary>
  /// This is the current page index; the buttons shift it by one and drag release recomputes it.
  /// </summary>
  private int _selectedRow;

  private int _autoScrollSpeed = 10;

  private float _targetProgress;
  public float TargetProgress
  {
    get
    {
      return _targetProgress;
    }
    private set
    {
      // The clamp keeps a page index past either end at position 0 or 1.
      _targetProgress = Mathf.Clamp(value, 0, 1);
    }
  }

  private void Start()
  {
    _scrollRect.EndDragEvent += OnEndDrag;
  }

  private void Update()
  {
    if (!_scrollRect.IsDraging)
    {
      // Each frame covers a tenth of the remaining gap: from 0.3 toward 0.5 it moves 0.02, then
      // less on every later frame.
      var delta = (TargetProgress - _scrollRect.normalizedPosition.x) / _autoScrollSpeed;
      _scrollRect.normalizedPosition = new Vector2(_scrollRect.normalizedPosition.x + delta, 0);
    }
  }

  void OnEndDrag(UnityEngine.EventSystems.PointerEventData obj, bool isGreater)
  {
    // get position stop dragging
    var pos = _scrollRect.normalizedPosition.x;
    // Truncation picks the page at or left of the release point: with step 0.5, a release at 0.3
    // gives page 0.
    var rowInd = (int)(pos / _scrollStep);
    // If the position grew during the drag and a later page exists, this rounds up, so that 0.3
    // release snaps to page 1 and target 0.5.
    if (isGreater && _totalItemCount / (float)_colCount - _rowCount > rowInd)
    {
      rowInd++;
    }
    _selectedRow = rowInd;
    TargetProgress = _scrollStep * rowInd;
    SetButtonsState();
  }

  #region Navigation methods

  /// <summary>
  /// Left is enabled past page 0, and right is enabled while the index is below the page count,
  /// e.g. below 2 for 12 items, 3 columns and 2 rows.
  /// </summary>
  private void SetButtonsState()
  {
    if (_leftButton != null)
    {
      _leftButton.interactable = _selectedRow != 0;
    }
    if (_rightButton != null)
    {
      _rightButton.interactable = _selectedRow < _totalItemCount / (float)_colCount - _rowCount;
    }
  }

  #endregion

  public void Init(List<BaseServerPurchase> data)
  {
    // Items are boxed so the shared Init can build the buttons, and the delegate casts each item
    // back.
    Init(data.ConvertAll(i => (object)i), (go, info) => go.Init((BaseServerPurchase)info));
  }

  public void Init(List<FreePurchaseInfo> data)
  {
    Init(data.ConvertAll(i => (object)i), (go, info) =>
    {
      UIFreePurchaseButton freeButton = go as UIFreePurchaseButton;
      if (freeButton != null)
      {
        freeButton.Init((FreePurchaseInfo)info);
      }
    });
  }

  private void Init(List<object> data, System.Action<BaseUIPurchaseButton, object> setUpChildren)
  {
    Childrens = new List<BaseUIPurchaseButton>();

    _totalItemCount = data.Count;
    // Scroll range in pages is items/cols minus visible rows, one step per page. 12 items, 3 cols,
    // 2 rows gives 4-2=2 pages and a step of 0.5. Zero pages (exactly one screen) take a step of 1.
    var pages = _totalItemCount / (float)_colCount - _rowCount;
    _scrollStep = pages != 0 ? 1 / pages : 1;
    var contentSize = new ElementSize(_maskImage.rectTransform);
    _cellWidth = contentSize.Width / _rowCount;
    _cellHeight = contentSize.Height / _colCount;
    var itemSize = new ElementSize(_cellWidth, _cellHeight);
    var itemsCount = _totalItemCount;
    var cellCount = _rowCount * _colCount;
    // Content is at least one screen wide; otherwise one cell per item over columns plus one for
    // the remainder.
    _content.SetWidth(itemSize.Width * (itemsCount <= _rowCount ? _rowCount : itemsCount / _colCount + (itemsCount % _colCount > 0 ? 1 : 0)));
    var rowCount = _rowCount;
    var colCount = _colCount;
    for (int i = 0; i < itemsCount; i++)
    {
      // The first screen fills _rowCount cells across, then wraps down. Past it, rowCount 1 and
      // cellCount _colCount fill one column top to bottom before moving right. With 2 and 3, items
      // 0-5 use columns 0-1, items 6-8 use column 2, and items 9-11 use column 3.
      if (i == cellCount && _colCount > 1)
      {
        rowCount = 1;
        cellCount = colCount;
      }
      var x = itemSize.Width * (i % rowCount + i / cellCount * rowCount);
      var tempY = itemSize.Height * (i % cellCount / rowCount);
      // With several vertical cells, offsets are subtracted from _cellHeight, so later cells sit
      // lower.
      var y = _colCount > 1 ? _cellHeight - tempY : tempY;
      // The half-cell offset centers each item in its cell.
      var xPos = x + itemSize.Middle.x;
      var yPos = y + itemSize.Middle.y;

      var childElement = Instantiate(_contentElement.gameObject) as GameObject;
      childElement.transform.SetParent(_content.gameObject.transform);
      childElement.transform.localScale = Vector3.one;
      childElement.transform.localPosition = new Vector3(xPos, yPos);

      var childButton = childElement.GetComponent<BaseUIPurchaseButton>();

      Childrens.Add(childButton);
      setUpChildren.SafeInvoke(childButton, data[i]);
    }
    SetButtonsState();
  }

  public void MoveToLeft()
  {
    _selectedRow--;
    TargetProgress = _scrollStep * _selectedRow;
    SetButtonsState();
  }

  public void MoveToRight()
  {
    _selectedRow++;
    TargetProgress = _scrollStep * _selectedRow;
    SetButtonsState();
  }
}

/// <summary>
/// This stores the width and height as absolute values; Middle is half of each and serves as the
/// offset to a cell's center.
/// </summary>
public struct ElementSize
{
  Vector2 _size;

  public ElementSize(float width, float height)
  {
    _size = new Vector2(System.Math.Abs(width), System.Math.Abs(height));
  }

  public ElementSize(RectTransform transform) : this(transform.rect.width, transform.rect.height)
  {
  }

  public float Width
  {
    get
    {
      return _size.x;
    }
  }

  public float Height
  {
    get
    {
      return _size.y;
    }
  }

  public Vector2 Middle
  {
    get
    {
      return new Vector2(Width / 2, Height / 2);
    }
  }

  public override string ToString()
  {
    return string.Format("[ElementSize: Width={0}, Height={1}, Middle={2}]", Width, Height, Middle);
  }
}
