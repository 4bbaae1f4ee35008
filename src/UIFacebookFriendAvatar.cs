/*
 * Shows one friend avatar: Init hands an image address to the avatar component, IsAcive shows or
 * hides the whole object, and Single hides the frame objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIFacebookFriendAvatar : MonoBehaviour
{
    #region Internal fields

    private bool _isAcive;

    private bool _isInited;
    #endregion

    #region Private fields

    [SerializeField]
    private UIAvatar _friendAvatar;

    [SerializeField]
    private Sprite _noavaSprite;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private List<GameObject> _frame;

    private bool _single;

    #endregion

    #region Public methods

    public void Init(string avatarUri)
    {
        // On a repeat call the previous avatar is released and the image reset to the placeholder
        // sprite before the new address is loaded.
        if (_isInited)
        {
            _friendAvatar.DeInit();
            _image.sprite = _noavaSprite;
            _isInited = false;
        }


        _friendAvatar.Init(avatarUri);
        _isInited = true;
    }

    #endregion

    #region Properties

    public bool IsAcive
    {
        get
        {
            return _isAcive;
        }
        set
        {
            _isAcive = value;
            gameObject.SetActive(value);
        }
    }

    public bool Single
    {
        get
        {
            return _single;
        }

        set
        {
            _single = value;
            // Frames are shown only when not single, so setting Single to true hides every entry
            // in _frame.
            foreach (GameObject frames in _frame)
            {
                frames.SetActive(!value);
            }
        }
    }
    #endregion
}
