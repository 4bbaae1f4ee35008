/*
 * Loads a background sprite by key when enabled and scales it to the screen relative to a design
 * size. On disable, it drops the cached resource and destroys the sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class UILoadBack : MonoBehaviour
{
    #region Fields

    [SerializeField] private string _imageKey;
    [SerializeField] private SpriteRenderer _renderer;
    [SerializeField] private float _targetHeight = 1536f;
    [SerializeField] private float _targetWidth = 2049;

    #endregion

    #region Properties

    public float TargetHeight {
        get { return _targetHeight; }
        set { _targetHeight = value; }
    }

    public float TargetWidth {
        get { return _targetWidth; }
        set { _targetWidth = value; }
    }

    public String ImageKey {
        get { return _imageKey; }
        set { _imageKey = value; }
    }

    #endregion

    #region MonoBehaviour

    void OnEnable()
    {
        LoadBack();
    }

    #endregion

    #region Public

    /// <summary>
    /// Необходимо вызвать этот метод для загрузки фона
    /// </summary>
    /// <param name="width">Если true - размер текстуры подстраивается под ширину.
    /// Если false - по высоте</param>
    public void LoadBack(bool width = true)
    {
        // With an empty key, nothing is loaded or scaled.
        if (String.IsNullOrEmpty(_imageKey)) return;
        _renderer.sprite = ResourceManager.GetResourceFromBinary(_imageKey, 1f);
        // The scale comes from one axis only. For example, a 1024-pixel-wide screen with target
        // 2049 gives about 0.5 on both axes, so the other axis may be cropped or leave empty
        // space.
        var scale = width ? Screen.width/_targetWidth : Screen.height/_targetHeight;
        _renderer.gameObject.transform.localScale = new Vector3(scale, scale);
    }

    #endregion

    void OnDisable()
    {
        // Releasing both the cache entry and the sprite means a later enable loads the image
        // afresh.
        ResourceManager.DeleteCachedResource(_imageKey);
        Destroy(_renderer.sprite);
    }
}
