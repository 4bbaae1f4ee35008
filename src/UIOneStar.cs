/*
 * Shows one star that swaps between two sprites depending on its active state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIOneStar : MonoBehaviour
{
    [SerializeField]
    private Sprite _activeImage;
    [SerializeField]
    private Sprite _unActiveImage;
    [SerializeField]
    private Image _image;

    private bool _isActive;

	public bool IsActive
	{
		get
		{
			return this._isActive;
		}
		// Every assignment updates the image, even when the value is unchanged.
		set
		{
			this._isActive = value;
			
			this._image.sprite = this._isActive ? this._activeImage : this._unActiveImage;
		}
	}
}
