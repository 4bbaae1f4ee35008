	/*
	 * Gives a map level button border lazy access to its UIButtonDecor component, plus an
	 * overridable drag handler.
	 */
	using UnityEngine;
	using UnityEngine.EventSystems;

	public class UIMapLevelButtonBorder : MonoBehaviour,IDragHandler
	{
		private UIButtonDecor _decor;
		/// <summary>
		/// Reuses an attached UIButtonDecor or adds one on first access, then caches it so later
		/// reads skip the lookup.
		/// </summary>
		public UIButtonDecor Decor
		{
			get
			{
				if (_decor == null)
				{
					_decor = gameObject.GetComponent<UIButtonDecor>();
					if (_decor == null)
					{
						_decor = gameObject.AddComponent<UIButtonDecor>();
					}
				}
				return _decor;
			}
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			
		}
	}
