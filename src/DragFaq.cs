/*
 * Shows a vertical list of FAQ cards that the player drags and that snaps to card positions 360
 * units apart, with auto-scroll until the first drag. Start positions the child images of
 * ImagesTrans, fills their captions from faqIdString and sets the scroll limits. OnEndDrag chooses
 * a target card and StartScrollMove hands it to Update, which eases the list there. OnBackToMain
 * closes the popup.
 */
#region

using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

public class DragFaq : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
  #region CONSTANT

  private const float TIME_SCROLL = 1.0f;
  private const float DRAG_MINIMUM = 100f;
  /// <summary>
  /// Vertical spacing of the cards, also used as the page height for snapping.
  /// </summary>
  private const float DELTA_IMAGES = 360f;

  #endregion

  public Transform ImagesTrans;

  public float TimeAutoScroll = 5.0f;

  /// <summary>
  /// Caption keys by child index; Start needs ImagesTrans to have no more children than this array
  /// has entries.
  /// </summary>
  private string[] faqIdString = new[]
  {
    "faq_machanic",
    "faq_combo",
    "faq_monsters",
    "faq_stars",
    "faq_location",
    "faq_mine",
    "faq_time",
    "faq_gun",
    "faq_bonus",
    "faq_bomb",
    "faq_stopper",
    "faq_trap",
    "faq_revers",
    "faq_spectr",
    "faq_infectiod"
  };

  #region PUBLIC METHODS

  public void OnBeginDrag(PointerEventData eventData)
  {
    this._isAutoScroll = false;
    this._isMoveScroll = false;

    this.m_DragObject = this.gameObject;
    this.m_IgnoreRaycast = this.m_DragObject.AddComponent<IgnoreRaycast>();

    this._startDragY = this.m_DraggingRect.GetY();

    this._Offset.y = eventData.position.y;
    this._Offset.x = 0;

    this.SetDraggedPosition(eventData);
  }

  public void OnDrag(PointerEventData data)
  {
    if (this.m_DragObject != null)
      this.SetDraggedPosition(data);
  }

  public void OnEndDrag(PointerEventData eventData)
  {
    if (this.m_IgnoreRaycast != null)
    {
      Destroy(this.m_IgnoreRaycast);
      this.m_IgnoreRaycast = null;
    }

    float endY = this.m_DraggingRect.GetY();
    float dist = endY - this._startDragY;
    int firstPage = (int) Mathf.Round(this._startDragY/this._pageHeight);
    // A drag can skip several cards, because stepCount is the distance in whole cards, rounded.
    // Example: from 720 (card 2) to 1500 gives dist 780 and stepCount 2, so the target is card 4;
    // a drag of 150 passes DRAG_MINIMUM but rounds to 0 steps, so the list snaps back.
    int stepCount = (int) Math.Round(Mathf.Abs(dist)/DELTA_IMAGES);
    int nextPage;
    if (Mathf.Abs(dist) > (int) DRAG_MINIMUM)
    {
      int steps = (int) (dist/Mathf.Abs(dist));
      nextPage = firstPage + 1*steps*stepCount;
      if (nextPage < 0)
        nextPage = 0;
      else if (nextPage > this._finishPage)
        nextPage = this._finishPage;
    }
    else
      nextPage = firstPage;

    this.m_DragObject = null;

    this.StartScrollMove(nextPage);
  }

  #endregion

  #region UNITY EVENTS

  private void Start()
  {
    float xPos = -320;
    float offsetStartY = 150;
    float zPos = 0;
    Transform t; // Текущий  image
    int visibleCont = this.ImagesTrans.childCount; // Количество images
    for (int i = 0; i < visibleCont; i += 1)
    {
      t = this.ImagesTrans.GetChild(i);
      // Card i sits 360 units below card i − 1, starting at y 150 and x −320 in ImagesTrans's
      // local space.
      t.localPosition = new Vector3(xPos, offsetStartY - DELTA_IMAGES*i, zPos);
      t.GetComponentInChildren<Text>().text = this.faqIdString[i].Translate();
      t.GetComponentInChildren<Text>().font = Resources.Load<Font>("Fonts/pangwanjianti");
    }

    this._isAutoScroll = TimeAutoScroll > 0;
    this._timeToAutoScrool = this.TimeAutoScroll;

    this._Offset = new Vector2(0, 0);
    this.m_DraggingRect = this.gameObject.GetComponent<RectTransform>();
    // With 15 cards, _finishPage is 13 and _maxY is 13 × 360 = 4680, the furthest the list can
    // scroll.
    this._finishPage = visibleCont - 2;
    this._isMoveScroll = false;

    this.m_DraggingRect.SetX(0);
    this.m_DraggingRect.SetY(0);

    this._pageHeight = DELTA_IMAGES;

    this._minY = 0;
    this._maxY = this._finishPage*this._pageHeight;

    // Reported as soon as layout is done, since nothing here is loaded asynchronously.
    SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
  }

  private void Update()
  {
    this.ViewFinishBtn(this._isFinishPage);

    if (this._isMoveScroll)
    {
      this._currentTime += Time.deltaTime;

      if (this._currentTime >= this._timeScroll)
      {
        this.m_DraggingRect.SetY(this._scrollFinishY);
        this._isMoveScroll = false;
      }
      else
        this.m_DraggingRect.SetY(this.EaseOutQuad(this._currentTime, this._scrollStartY, this._scrollDeltaY,
          this._timeScroll));
    }
    else if (this._isAutoScroll)
    {
      this._timeToAutoScrool -= Time.deltaTime;
      if (this._timeToAutoScrool <= 0)
      {
        this._timeToAutoScrool = this.TimeAutoScroll;

        int currentPage = (int) Mathf.Round(this.m_DraggingRect.GetY()/this._pageHeight);
        // Auto-scroll advances one card every TimeAutoScroll seconds (5 by default) and stops at
        // _finishPage.
        if (currentPage < this._finishPage)
          this.StartScrollMove(++currentPage);
        else
          this._isAutoScroll = false;
      }
    }
  }

  #endregion

  #region PUBLIC METHODS

  public void OnBackToMain()
  {
    SKGamehelp.backUIType = SKGamehelp.BackType.none;
    SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
  }

  #endregion

  #region PRIVATE METHODS

  private void SetDraggedPosition(PointerEventData eventData)
  {
    float deltaY = eventData.position.y - this._Offset.y;
    float Y = deltaY + this._startDragY;
    if (Y > this._maxY)
      Y = this._maxY;
    else if (Y < this._minY)
      Y = this._minY;

    this.m_DraggingRect.SetY(Y);
  }

  private void StartScrollMove(int nextPage)
  {
    float startY = this.m_DraggingRect.GetY();
    this._scrollStartY = startY;
    if (nextPage == this._finishPage)
    {
      this._scrollFinishY = this._maxY;
      this._isFinishPage = true;
    }
    else
    {
      this._scrollFinishY = this._minY + nextPage*this._pageHeight;
      this._isFinishPage = false;
      this.ViewFinishBtn(false);
    }
    this._scrollDeltaY = this._scrollFinishY - startY;

    if (this._scrollDeltaY == 0.0f) return;

    this._isMoveScroll = true;
    this._currentTime = 0f;
    // A move of one card or more takes one second, and shorter moves take proportionally less,
    // e.g. 180 units takes 0.5 s.
    float ratio = Mathf.Abs(this._scrollDeltaY/this._pageHeight);
    if (ratio > 1) ratio = 1f;
    this._timeScroll = TIME_SCROLL*ratio;
  }

  /// <summary>
  /// Приватный вью финиш кнопки.
  /// </summary>
  private void ViewFinishBtn(bool b)
  {
  }

  #endregion

  #region PRIVATE FIELDS

  private Vector2 _Offset;
  private float _currentTime;
  private int _finishPage;
  private bool _isAutoScroll;
  private bool _isMoveScroll;
  private float _maxY;
  private float _minY;
  private float _pageHeight;
  private float _scrollDeltaY;
  private float _scrollFinishY;
  private float _scrollStartY;
  private float _startDragY;
  private float _timeScroll;
  private float _timeToAutoScrool;
  private bool _isFinishPage;

  private IgnoreRaycast m_IgnoreRaycast;
  private GameObject m_DragObject;
  private RectTransform m_DraggingRect;

  #endregion

  /// <summary>
  /// Quadratic ease-out: beginValue + change × p × (2 − p) with p = time / duration, reaching the
  /// full change at p = 1.
  /// </summary>
  private float EaseOutQuad(float time, float beginValue, float change, float duration)
  {
    var tmp = -change;
    var value = time / duration;
    time = value;
    return tmp * value * (time - 2) + beginValue;
  }
}
