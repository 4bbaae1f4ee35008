using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A picture loaded over WWW from a URL, such as a friend's avatar. Data is the default sprite
/// until the picture has loaded. ReferencesCount counts the views showing it now, UseCount those
/// holding it at all; the owner unloads and drops it by these counts.
/// </summary>
public class StreamSprite
{
    private readonly Sprite _defaultSprite;
    private readonly MonoBehaviour _coroutinesOwner;
    private Sprite _loadedSprite;

    /// <summary>
    /// Raised when a load ends, whether it brought the picture or not.
    /// </summary>
    public Action<StreamSprite> EventLoaded;

    /// <summary>
    /// The loads run as coroutines on coroutinesOwner.
    /// </summary>
    public StreamSprite(string imageURL, Sprite defaultSprite, MonoBehaviour coroutinesOwner)
    {
        ImageURL = imageURL;
        _defaultSprite = defaultSprite;
        _coroutinesOwner = coroutinesOwner;
    }

    public void Load()
    {
        if (IsLoaded || IsLoading)
        {
            return;
        }

        IsLoading = true;
        _coroutinesOwner.StartCoroutine(LoadImage());
    }

    private IEnumerator LoadImage()
    {
        WWW imageWWW = new WWW(ImageURL);
        yield return imageWWW;

        if (imageWWW.error == null)
        {
            var texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
            texture.LoadImage(imageWWW.bytes);
            _loadedSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            IsLoaded = true;
        }
        else
        {
            Debug.Log("StreamSprite " + ImageURL + " not loaded: " + imageWWW.error);
        }

        imageWWW.Dispose();
        IsLoading = false;
        EventLoaded.SafeInvoke(this);
    }

    /// <summary>
    /// Forgets the loaded picture, unless a view still shows it and isForce is false. Data is the
    /// default sprite again, and Load can bring the picture back.
    /// </summary>
    public void TryUnload(bool isForce)
    {
        if (!IsLoaded || (ReferencesCount > 0 && !isForce))
        {
            return;
        }

        _loadedSprite = null;
        IsLoaded = false;
    }

    public void IncrementReference()
    {
        ReferencesCount++;
    }

    public void DecrementReference()
    {
        ReferencesCount--;
    }

    public void IncrementUseCount()
    {
        UseCount++;
    }

    public void DecrementUseCount()
    {
        UseCount--;
    }

    public string ImageURL { get; private set; }

    public Sprite Data
    {
        get { return IsLoaded ? _loadedSprite : _defaultSprite; }
    }

    public bool IsLoaded { get; private set; }

    public bool IsLoading { get; private set; }

    public int ReferencesCount { get; private set; }

    public int UseCount { get; private set; }
}
