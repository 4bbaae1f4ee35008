/*
 * Extends ScrollRect to flag an active drag and, on release, raise EndDragEvent with whether the
 * horizontal normalized position grew during the drag.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace AssemblyCSharp
{
  public class UIScrollRect : ScrollRect
  {
    float _beforeScrollPosition;

    public bool IsDraging { get; set; }

    public event Action<PointerEventData, bool> EndDragEvent;
    public override void OnBeginDrag(PointerEventData eventData)
    {
      IsDraging = true;
      // This is the starting point compared at drag end.
      _beforeScrollPosition = normalizedPosition.x;
      base.OnBeginDrag(eventData);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
      base.OnEndDrag(eventData);
      IsDraging = false;
      EndDragEvent.SafeInvoke(eventData, normalizedPosition.x > _beforeScrollPosition);
    }
  }
}
