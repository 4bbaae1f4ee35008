/*
 * Keeps one shared list of StreamSprite avatars keyed by image URL, loads them from Update in
 * throttled batches and trims the list when it grows too large; it also holds a separate
 * id-to-Sprite cache. CreateAvatarDefault hands out one StreamSprite per URL. Every
 * _requestDeltaTime seconds, LoadNewAvatars starts loads for referenced entries that are not yet
 * loaded, with at most _maxSameTimeLoadsCount in flight, and OnImageLoaded frees a slot when a
 * load finishes. Init must run before the cache methods, because it creates the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AvatarManager : SingletonGameObject<AvatarManager> {
    [SerializeField]
    private Sprite _defaultImage; // Картинка, если аватар не может быть загружен
    [SerializeField]
    private Sprite _mapButtonDefaultImage;
    [SerializeField]
    private int _maxLoadedCount = 30; // Максимальное количество загруженных картинок
    [SerializeField]
    private int _maxSameTimeLoadsCount = 5; // Максимальное количество одновременно загружаемых аватаров
    [SerializeField]
    private float _requestDeltaTime = 7; // Период запроса на загрузку очередной группы аватаров

    private float _lastDownloadingComplitedTime; // Время последнего окончания загрузки группы аватаров
    private int _countCurrentLoads; // Количество аватаров, загружаемых в текущий момент

    private List<StreamSprite> _avatarsList = new List<StreamSprite>();

    [System.Diagnostics.Conditional("DEBUG_AVATAR_MANAGER")]
    private void Log(string message) {
        Debug.Log("AvatarManager " + message);
    }

    [System.Diagnostics.Conditional("DEBUG_AVATAR_MANAGER")]
    private void Test(bool condition, string message) {
    	Assert.Test(condition, message);
    }

    /// <summary>
    /// Unloading runs before loading, so entries dropped this frame are never started.
    /// </summary>
    public void Update() {
        if (IsNeedUnloadAvatars)
            TryUnloadAvatars();
        if (IsNeedLoadNewAvatars)
            LoadNewAvatars();
    }

    protected override void Init() {
        AvatarsCachedDictionary = new Dictionary<string, Sprite>();
    }

    protected override void DeInit() {
        foreach (var avatar in _avatarsList)
            avatar.TryUnload(false);
        ClearCache();
    }

    public StreamSprite CreateAvatarDefault( string path) {
        return CreateAvatar(path, _defaultImage);
    }

    private StreamSprite CreateAvatar(string path, Sprite defaultImage) {
        // Reuses an existing entry with the same URL, so callers that share a path share one
        // StreamSprite and its reference count.
        var avatar = _avatarsList.Find(item => item.ImageURL == path);
        if (avatar == null) {
            avatar = new StreamSprite(path, defaultImage, this);
            _avatarsList.Add(avatar);
        }
        return avatar;
    }

    private void LoadNewAvatars() {
        foreach (var avatar in _avatarsList) {
            if (avatar.IsLoaded || avatar.IsLoading || avatar.ReferencesCount == 0)
                continue;

            // Once the in-flight count reaches the cap, the remaining entries are skipped until a
            // later period; with a cap of 5 and 8 eligible entries, 5 start now and 3 wait at
            // least _requestDeltaTime seconds.
            if (_countCurrentLoads == _maxSameTimeLoadsCount)
                continue;

            // The handler is attached before Load, so the completion event of this load decrements
            // the counter.
            avatar.EventLoaded += OnImageLoaded;

            avatar.Load();
            _countCurrentLoads++;
        }

        // The timestamp is taken when a batch is started, not when its downloads end, so the next
        // batch may start _requestDeltaTime seconds later whether or not these have finished.
        _lastDownloadingComplitedTime = Time.realtimeSinceStartup;
    }

    private void TryUnloadAvatars() {
        // i is decremented after RemoveAt so that the element shifting into slot i is not skipped.
        for (int i = 0; i < _avatarsList.Count; i++) {
            var avatar = _avatarsList[i];
            if (avatar.ReferencesCount == 0 && avatar.IsLoaded)
                avatar.TryUnload(false);
            
            // Removal depends only on UseCount, whether or not the entry was unloaded just above.
            if (avatar.UseCount == 0) {
                _avatarsList.RemoveAt(i);
                i--;
            }
        }
    }

    private void OnImageLoaded(StreamSprite avatar) {
        // Detaching here makes each load decrement the counter only once.
        avatar.EventLoaded -= OnImageLoaded;
        _countCurrentLoads--;
    }

    private bool IsNeedLoadNewAvatars {
        get { return Time.realtimeSinceStartup - _lastDownloadingComplitedTime >= _requestDeltaTime; }
    }

    private bool IsNeedUnloadAvatars {
        // Trimming only happens above _maxLoadedCount; with the default of 30, a list of 30 or
        // fewer entries is left as is.
        get { return _avatarsList.Count > _maxLoadedCount; }
    }

    public Sprite MapButtonDefaultImage
    {
        get { return _mapButtonDefaultImage; }
    }

    public Sprite DefaultImage
    {
        get { return _defaultImage; }
    }

    public void AddAvatarInCache(string id, Sprite sprite)
    {
        // The first sprite stored for an id wins, and later calls with the same id are ignored.
        if (!AvatarsCachedDictionary.ContainsKey(id))
        {
            Texture2D texture = sprite.texture;
            // Stores a new sprite that covers the whole source texture with a centred pivot, not
            // the sprite that was passed in.
            AvatarsCachedDictionary[id] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    public Sprite GetAvatarSpriteFromCache(string id, Sprite defaultSprite)
    {
        // Callers get defaultSprite back when the id has no cached entry.
        Sprite result = defaultSprite;
        if (AvatarsCachedDictionary.ContainsKey(id))
        {
            result = AvatarsCachedDictionary[id];
        }
        return result;
    }

    private Dictionary<string, Sprite> AvatarsCachedDictionary
    {
        get;
        set;
    }

    public void ClearCache()
    {
        // Only the avatar list is cleared; the id cache keeps its entries.
        _avatarsList.Clear();
    }
}
