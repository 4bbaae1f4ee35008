/*
 * Shows an avatar image streamed as a StreamSprite through AvatarManager. Init creates the stream,
 * raises its use count and visibility reference, shows any cached sprite at once and subscribes to
 * the load event. On load, the sprite is cached under the path and shown if the component is still
 * initialised. DeInit removes the subscription and lowers both counts, so each Init should be
 * matched by one DeInit.
 */
using UnityEngine;

[System.Serializable]
public class UIAvatar : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image _imageRenderer;

    private StreamSprite _avatar;
    /// <summary>
    /// Cleared by DeInit so that a load callback arriving afterwards leaves the image unchanged.
    /// </summary>
    private bool _shouldSet;

    private bool _isVisible;

    private string _avatarPath;

    public void Init(string avatarPath)
    {
        _avatarPath = avatarPath;

        _avatar = CreateAvatar(avatarPath);
        _avatar.IncrementUseCount();

        IsVisible = true;

        // SetNewImageSprite ignores a null sprite, so the current image stays until the load event
        // provides one.
        SetNewImageSprite(SingletonGameObject<AvatarManager>.Instance.GetAvatarSpriteFromCache(avatarPath, _avatar.Data));
        _avatar.EventLoaded += OnAvatarLoaded;

        _shouldSet = true;
    }

    /// <summary>
    /// Virtual, so a subclass can supply the stream from another source.
    /// </summary>
    protected virtual StreamSprite CreateAvatar(string avatarPath)
    {
        return SingletonGameObject<AvatarManager>.Instance.CreateAvatarDefault(avatarPath);
    }

    public void DeInit()
    {
        _shouldSet = false;

        // Returns early when DeInit runs without a prior Init, or a second time.
        if (_avatar == null)
        {
            return;
        }

        _avatar.EventLoaded -= OnAvatarLoaded;

        _avatar.DecrementUseCount();

        // Must come before _avatar is cleared, because the setter calls DecrementReference on it.
        IsVisible = false;

        _avatar = null;
    }

    public void SetNewImageSprite(Sprite imageSprite)
    {
        if (imageSprite != null && _imageRenderer != null)
        {
            _imageRenderer.sprite = imageSprite;
        }
    }

    private void OnAvatarLoaded(StreamSprite avatar)
    {
        SingletonGameObject<AvatarManager>.Instance.AddAvatarInCache(_avatarPath, avatar.Data);

        avatar.EventLoaded -= OnAvatarLoaded;

        if (_shouldSet)
        {
            SetNewImageSprite(avatar.Data);
        }
    }

    public bool IsVisible
    {
        get
        {
            return _isVisible;
        }

        set
        {
            // Only a change of state moves the reference count, so setting the same value twice
            // has no effect; _avatar must already be set.
            if (!_isVisible && value)
            {
                _avatar.IncrementReference();
            }
            else if (_isVisible && !value)
            {
                _avatar.DecrementReference();
            }

            _isVisible = value;
        }
    }

    public StreamSprite StreamAvatar
    {
        get
        {
            return _avatar;
        }
    }
}
