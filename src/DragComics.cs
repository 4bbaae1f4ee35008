/*
 * Shows one comic, chosen by the static ComicsId, as a vertical strip of full-width pages that the
 * player drags and that snaps to whole pages. Start lays out one page per image name in Comics and
 * loads each sprite in a coroutine; once all sprites have arrived it enables CloseBtn and reports
 * to the waiting screen. The drag handlers move this RectTransform between _minY and _maxY.
 * OnEndDrag picks a target page and StartScrollMove hands it to Update, which eases the strip
 * there and, until the first drag, advances one page every TimeAutoScroll seconds. OnBackToMain
 * stops all of this, loads the main menu and frees the page textures.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragComics : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
  #region CONSTANT

  /// <summary>
  /// Longest snap animation, in seconds; StartScrollMove scales it down for moves shorter than one
  /// page.
  /// </summary>
  private const float TIME_SCROLL = 1.0f;
  /// <summary>
  /// Page art size: a page is stretched to screen width and its height is scaled by the same ratio,
  /// so a 1920-wide screen gives pages 768 × 1920 / 1363 ≈ 1081.9 high.
  /// </summary>
  private const float WIDTH_PAGE = 1363f;
  private const float HEIGHT_PAGE = 768f;
  /// <summary>
  /// The strip must travel more than this many units during a drag for OnEndDrag to turn the page;
  /// shorter drags snap back.
  /// </summary>
  private const float DRAG_MINIMUM = 100f;

  #endregion

  #region STATIC FIELDS

  /// <summary>
  /// Key into Comics, read by Start and OnBackToMain; a value that is not a key of Comics makes the
  /// dictionary lookup throw KeyNotFoundException.
  /// </summary>
  public static int ComicsId = 5;
  /// <summary>
  /// Read and then cleared in the OnBackToMain scene-load callback, where it decides whether the
  /// next level or the Credits scene follows the comic.
  /// </summary>
  public static bool OpenNextLevel = false;

  /// <summary>
  /// Resource names of each comic's pages, in top-to-bottom order; the array length sets the page
  /// count.
  /// </summary>
  private static readonly Dictionary<int, string[]> Comics = new Dictionary<int, string[]>
  {
    {1, new[] {"c-01-1", "c-01-2", "c-01-3"}},
    {2, new[] {"c-02-1", "c-02-2", "c-02-3"}},
    {3, new[] {"c-03-1", "c-03-2", "c-03-3"}},
    {4, new[] {"c-04-1", "c-04-2", "c-04-3"}},
    {5, new[] {"c-05-1", "c-05-2", "c-05-3", "c-05-4"}},
    {6, new[] {"c-06-1", "c-06-2", "c-06-3", "c-06-4"}},
    {7, new[] {"c-07-1", "c-07-2", "c-07-3"}},
    {8, new[] {"c-08-1", "c-08-2", "c-08-3"}},
    {9, new[] {"c-09-1", "c-09-2", "c-09-3", "c-09-4"}},
    {10, new[] {"c-10-1", "c-10-2", "c-10-3", "c-10-4", "c-10-5"}}
  };

  #endregion

  #region PUBLIC METHODS

  /// <summary>
  /// The strip's Y and the pointer's Y are recorded so that SetDraggedPosition can move the strip
  /// by the pointer's total travel; any running ease or auto-scroll stops, and nothing turns
  /// auto-scroll back on afterwards.
  /// </summary>
  public void OnBeginDrag(PointerEventData eventData)
  {
    this._isAutoScroll = false;
    this._isMoveScroll = false;

    this.m_DragObject = this.gameObject;
    // This component is kept only for the length of the drag and is destroyed in OnEndDrag.
    this.m_IgnoreRaycast = this.m_DragObject.AddComponent<IgnoreRaycast>();

    this._startDragY = this.m_DraggingRect.GetY();

    this._Offset.y = eventData.position.y;
    this._Offset.x = 0;

    this.SetDraggedPosition(eventData);
  }

  public void OnDrag(PointerEventData data)
  {
    // m_DragObject is null outside a drag started by OnBeginDrag, so drag events without a begin
    // are ignored.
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
    // Pages sit at multiples of _pageHeight from zero, so rounding gives the page the drag started
    // on.
    int firstPage = (int) Mathf.Round(this._startDragY/this._pageHeight);
    int nextPage;
    // Example with 768-unit pages: starting at 768 (page 1) and ending at 950 gives dist 182, so
    // the target is page 2; ending at 700 gives dist -68, so the strip eases back to page 1. The
    // sign of dist picks the direction, at most one page is turned per drag, and the result is
    // clamped to the first and last page.
    if (Mathf.Abs(dist) > DRAG_MINIMUM)
    {
      int steps = (int) (dist/Mathf.Abs(dist));
      nextPage = firstPage + 1*steps;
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
    // Auto-scroll runs only when a positive interval is set in the inspector.
    this._isAutoScroll = TimeAutoScroll > 0;
    this._timeToAutoScrool = this.TimeAutoScroll;

    this._Offset = new Vector2(0, 0);
    this.m_DraggingRect = this.gameObject.GetComponent<RectTransform>();
    // _finishPage and, below, _lastPageIndex both become the last page index, e.g. 3 for the
    // four-page comic 5.
    int countPages = Comics[ComicsId].Count();
    this._finishPage = countPages - 1;
    this._isMoveScroll = false;

    this._widthScreen = Screen.width;
    this._heihtScreen = Screen.height;

    this.m_DraggingRect.SetX(0);
    this.m_DraggingRect.SetY(0);

    // Example: on a 1363 × 1024 screen the ratio is 1 and pages are 768 high; with four pages
    // _maxY is 3 × 768 − (1024 − 768) = 2048, so the limit is lowered by however much taller the
    // screen is than a page.
    var ratio = this._widthScreen/WIDTH_PAGE;
    this._pageHeight = HEIGHT_PAGE*ratio;

    this._minY = 0;
    this._lastPageIndex = Comics[ComicsId].Count() - 1;
    this._maxY = this._lastPageIndex*this._pageHeight;
    this._maxY -= this._heihtScreen - this._pageHeight;

    // firstY is half the difference between screen and page height, and each further page sits one
    // _pageHeight lower than the one before it.
    var firstY = Mathf.Floor(this._heihtScreen/2f - this._pageHeight/2f);
    var parentTransform = this.gameObject.GetComponent<Transform>();

    GameObject newPage;
    RectTransform page;
    int count = 0;
    int loadedItems = 0; //Помогает обновлять прогресс бар WaitingScreenController

    foreach (var item in Comics[ComicsId])
    {
      newPage = Instantiate(ComicsPage) as GameObject;
      newPage.transform.SetParent(parentTransform);

      page = newPage.GetComponent<RectTransform>();
      page.SetWidth(this._widthScreen);
      page.SetHeight(this._pageHeight);
      page.SetY(firstY - this._pageHeight*count);
      page.SetX(0);
      page.localScale = Vector3.one;
      // newPage is declared outside the loop, so the callback captures this per-iteration copy;
      // capturing newPage would give each callback whichever page newPage last held.
      GameObject objectForChangeSprite = newPage;
      StartCoroutine(ResourceManager.GetResourceFromBinaryCorotine(item, sprite =>
      {
        objectForChangeSprite.GetComponent<Image>().sprite = sprite;
        loadedItems++;  //Помогает обновлять прогресс бар WaitingScreenController
        // loadedItems is shared by all callbacks, so CloseBtn and the ItemLoaded report fire once,
        // when the final sprite arrives, whatever the load order.
        if (loadedItems == Comics[ComicsId].Count()) //Помогает обновлять прогресс бар WaitingScreenController
        {
          CloseBtn.SetActive(true);
          SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        }
      }));

      ++count;
    }
    this.FinishBtn.SetActive(false);
  }

  private void Update()
  {
    // After OnBackToMain the strip stops moving, and the finish button is no longer set again each
    // frame.
    if (this._isExiting) return;

    // This runs every frame, so FinishBtn appears as soon as a move toward the last page starts,
    // not when the move ends.
    this.ViewFinishBtn(this._isFinishPage);

    if (this._isMoveScroll)
    {
      this._currentTime += Time.deltaTime;

      // The last frame sets the exact target, because EaseOutQuad is only sampled while time is
      // below _timeScroll.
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
      // The countdown restarts after each step, and at the last page auto-scroll turns off for
      // good.
      this._timeToAutoScrool -= Time.deltaTime;
      if (this._timeToAutoScrool <= 0)
      {
        this._timeToAutoScrool = this.TimeAutoScroll;

        int currentPage = (int) Mathf.Round(this.m_DraggingRect.GetY()/this._pageHeight);
        if (currentPage < this._finishPage)
          this.StartScrollMove(++currentPage);
        else
          this._isAutoScroll = false;
      }
    }
  }

  #endregion

  #region PUBLIC METHODS

  public void OnBackToMain(GameObject button)
  {
    Singleton<EventsTrackersManager>.Instance.CallComixClosedEventName(ComicsId, button.name);

    Transform parentTransform = this.gameObject.GetComponent<Transform>();

    // Textures are gathered now, while the page Images still exist, and are destroyed only in the
    // scene-load callback.
    List<Texture2D> texturesForDelete = new List<Texture2D>();

    this._isExiting = true;
    this.CloseBtn.SetActive(false);
    this.FinishBtn.SetActive(false);
    for (int i = 0; i < parentTransform.childCount; i++)
    {
      Transform c = parentTransform.GetChild(i);
      Image img = c.gameObject.GetComponent<Image>();
      if (img != null && img.sprite != null)
      {
        texturesForDelete.Add(img.sprite.texture);
      }
    }
    // This callback runs once the main menu has loaded: it frees the textures and the cached page
    // resources, shows the Company panel and, if OpenNextLevel is set, looks up the level for
    // location ComicsId + 1.
    ScenesHelper.LoadSceneWithWaitingScreenAsync("MainMenu", (string s) =>
                                                                 {
                                                                   foreach (Texture2D t in texturesForDelete)
                                                                   {
                                                                     Destroy(t);
                                                                   }
                                                                   texturesForDelete.Clear();
                                                                   texturesForDelete = null;
                                                                   foreach (var item in Comics[ComicsId])
                                                                   {
                                                                     ResourceManager.DeleteCachedResource(item);
                                                                   }
                                                                   SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(true);
                                                                   SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company);
                                                                   int nextLockLevel = SingletonGameObject<LocationsController>.Instance.GetLevelNumberForLocation(ComicsId + 1);
                                                                   if (OpenNextLevel)
                                                                   {
                                                                     // A positive level number prepares the pre-play
                                                                     // popup for SKGamehelp.CurentLevel and highlights
                                                                     // that level; zero or less loads the Credits scene
                                                                     // behind the waiting screen instead.
                                                                     if (nextLockLevel > 0)
                                                                     {
                                                                       SingletonGameObject<LocationsController>.Instance.RefreshInfo();

                                                                       UIPrePlay uiPrePlay = SingletonGameObject<PopUpManager>.Instance.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay);
                                                                       uiPrePlay.Init(1, SKGamehelp.CurentLevel);

                                                                       UIMapLocations mapLocations = SingletonGameObject<UIFrontendManager>.Instance.GetPanelByType(UIFrontendManager.FrontendPanelType.Company).gameObject.GetComponent<UICompany>().Locations;
                                                                       mapLocations.HighlightNextLevel(nextLockLevel);
                                                                     }
                                                                     else
                                                                     {
                                                                       SingletonGameObject<WaitingScreenController>.Instance.Activate(() =>
                                                                       {
                                                                         ScenesHelper.LoadSceneAsync("Credits");
                                                                       });
                                                                     }

                                                                     OpenNextLevel = false;
                                                                   }
                                                                 });
  }

  #endregion

  #region PRIVATE METHODS

  private void SetDraggedPosition(PointerEventData eventData)
  {
    // Pointer travel since OnBeginDrag moves the strip by the same distance: e.g. starting at 0
    // and moving the pointer up 300 gives Y 300, then clamped to [_minY, _maxY].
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
    // The last page targets _maxY instead of a page multiple, and only that case sets
    // _isFinishPage.
    if (nextPage == this._lastPageIndex)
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

    // The strip is already at the target, so no ease is started.
    if (this._scrollDeltaY == 0.0f) return;

    this._isMoveScroll = true;
    this._currentTime = 0f;
    // Duration scales with distance up to one page: a 384-unit move on 768-unit pages takes 0.5 s,
    // and any move of a page or more takes the full second.
    float ratio = Mathf.Abs(this._scrollDeltaY/this._pageHeight);
    if (ratio > 1) ratio = 1f;
    this._timeScroll = TIME_SCROLL*ratio;
  }

  /// <summary>
  /// Приватный вью финиш кнопки.
  /// </summary>
  private void ViewFinishBtn(bool b)
  {
    this.FinishBtn.SetActive(b);
  }

  #endregion

  #region PUBLIC FIELD

  public GameObject ComicsPage;
  public float TimeAutoScroll;
  public GameObject CloseBtn;
  public GameObject FinishBtn;

  #endregion

  #region PRIVATE FIELDS

  private IgnoreRaycast m_IgnoreRaycast;
  private GameObject m_DragObject;
  private RectTransform m_DraggingRect;

  private bool _isExiting;

  /// <summary>
  /// Only y is used, holding the pointer Y at drag start; x stays zero.
  /// </summary>
  private Vector2 _Offset;
  private float _currentTime;
  private int _finishPage;
  private float _heihtScreen;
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
  /// <summary>
  /// Seconds left before the next auto-scroll step.
  /// </summary>
  private float _timeToAutoScrool;
  private float _widthScreen;
  private int _lastPageIndex;
  private bool _isFinishPage;

  #endregion

  /// <summary>
  /// Quadratic ease-out: with p = time / duration it returns beginValue + change × p × (2 − p),
  /// fast at first and then slowing; at half the time 75 % of the change is done (0.5 × 1.5), and
  /// at p = 1 it reaches beginValue + change.
  /// </summary>
  private float EaseOutQuad(float time, float beginValue, float change, float duration)
  {
    var tmp = -change;
    var value = time / duration;
    time = value;
    return tmp * value * (time - 2) + beginValue;
  }
}
