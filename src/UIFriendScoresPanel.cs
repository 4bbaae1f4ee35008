/*
 * Shows the best scores among the player's friends on the current level, up to a set number of
 * tiles. Init subscribes to the friends cache event and then asks for profiles, and
 * OnFriendsProfilesGeted unsubscribes at once, so each Init handles one reply. The reply is
 * filtered to friends who have a score on the current level, sorted by that score, cut to the
 * display count, and turned into freshly instantiated tiles in a grid. Avatars are loaded on the
 * next tick, one per coroutine step. DeInit removes the grid and the tiles only when a reply was
 * fully handled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;

public class UIFriendScoresPanel : MonoBehaviour
{
    /// <summary>
    /// Spacing between tiles at a 768-pixel screen height. SetLayoutSettings divides it by the
    /// height ratio.
    /// </summary>
    private const float LayoutSpacingX = 50f;

    [SerializeField]
    private UIFriendScore        _prefab;
    [SerializeField]
    private int                  _displayedFriendsCount = 3;

    /// <summary>
    /// One tile per shown friend, in the same order as the sorted friend list. It is null before
    /// the first reply and after UnloadFriendsAvatars.
    /// </summary>
    private List<UIFriendScore>    _friendScoresComponents;
    /// <summary>
    /// Set only at the end of OnFriendsProfilesGeted, so DeInit tears down tiles only when they
    /// were built.
    /// </summary>
    private bool                   _isInited;
    private GridLayoutGroup        _gridLayoutGroup;

    public void Init()
    {
        // A DeInit before the reply arrives then only unsubscribes and does not touch the tile
        // list, which is still unset.
        _isInited = false;
        
        SingletonGameObject<FriendsCacheManager>.Instance.EventFriendsProfilesGeted += OnFriendsProfilesGeted;
        SingletonGameObject<FriendsCacheManager>.Instance.GetFriendsProfiles();
    }

    public void OnFriendsProfilesGeted(List<FriendProfile> friendsProfilesList)
    {
        SingletonGameObject<FriendsCacheManager>.Instance.EventFriendsProfilesGeted -= OnFriendsProfilesGeted;

        List<FriendProfile> friendsProfilesWithScores = this.FindPassedLevelFriends(friendsProfilesList);
        List<FriendProfile> bestFriends = this.FindBestFriends(friendsProfilesWithScores);

        // Clears the old children and builds exactly bestFriends.Count tiles, so the loop below
        // and the avatar loader can index bestFriends by tile index.
        this._friendScoresComponents = CreateScoresComponents(bestFriends.Count);

        for (int i = 0; i < this._friendScoresComponents.Count; i++)
        {
            int levelNumber = SingletonGameObject<Profile>.
                Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number;
            this._friendScoresComponents[i].Score = bestFriends[i].
                GetContainer<GameSessionDataContainer>().GetScoreInfoData(levelNumber).Score;
        }

        // Runs on the next tick rather than now, so avatar loading starts after this handler has
        // returned.
        SingletonGameObject<DelaysManager>.Instance.NextTickAction(() => LoadAvatars(bestFriends), true);

        this._isInited = true;
    }

    public void DeInit()
    {
        // Skips the unsubscribe while the manager is being torn down, where reaching Instance is
        // not wanted.
        if (!SingletonGameObject<FriendsCacheManager>.IsWasDestroyed) {
            SingletonGameObject<FriendsCacheManager>.
                Instance.EventFriendsProfilesGeted -= this.OnFriendsProfilesGeted;
        }

        //Если все нормально проинициализирован то скрываем
        if (this._isInited)
        {
            // Goes through the LayoutGroup setter, which destroys the grid component when given
            // null. The next getter call adds a new one.
            this.LayoutGroup = null;
            this.UnloadFriendsAvatars();
            this._isInited = false;
        }
    }

    private void LoadAvatars(List<FriendProfile> friendsProfilesList)
    {
        // Coroutines can't start on an inactive object, so a hidden panel gets no avatars.
        if (this.gameObject.activeInHierarchy) {
            this.StartCoroutine(this.LoadFriendsAvatarsAsync(friendsProfilesList));
        }
    }

    private IEnumerator LoadFriendsAvatarsAsync(List<FriendProfile> friendsProfilesList)
    {
        // Each step sends one avatar request and then yields a frame, which spreads the requests
        // over frames.
        for (int i = 0; i < this._friendScoresComponents.Count; i++) {
            this._friendScoresComponents[i].LoadAvatar(friendsProfilesList[i].FacebookInfo.AvatarURI);
            yield return 0;
        }
    }

    public void DestroyAllChildren()
    {
        // The children are copied to a list first, so the transform is not changed while it is
        // being enumerated. Destroy is deferred to the end of the frame.
        List<GameObject> children = transform.Cast<Transform>().Select(child => child.gameObject).ToList();
        children.ForEach(Destroy);
    }

    private GameObject CreateFriendScoreGameObject()
    {
        GameObject friendScore = Instantiate(this._prefab.gameObject) as GameObject;
        Assert.Test(friendScore != null, "Cant cast object to game object!");

        friendScore.transform.SetParent(this.gameObject.transform);

        // Reset to unit scale after reparenting, so the tile keeps the prefab's size under this
        // panel.
        friendScore.GetComponent<RectTransform>().localScale = Vector3.one;

        return friendScore;
    }

    /// <summary>
    /// Destroys every existing child first, then sets up the grid, then adds componentsCount new
    /// tiles. A count of zero leaves the panel empty.
    /// </summary>
    private List<UIFriendScore> CreateScoresComponents(int componentsCount)
    {
        //Очищаем старые
        DestroyAllChildren();

        SetLayoutSettings();

        var friendScoreComponentsList = new List<UIFriendScore>();

        for (int i = 0; i < componentsCount; i++)
        {
            GameObject friendScoreObject = this.CreateFriendScoreGameObject();
            UIFriendScore friendScoreComponent = friendScoreObject.GetComponent<UIFriendScore>();

            friendScoreComponentsList.Add(friendScoreComponent);
        }

        return friendScoreComponentsList;
    }

    /// <summary>
    /// Sets a single-row grid whose horizontal spacing shrinks as the screen gets taller.
    /// </summary>
    private void SetLayoutSettings()
    {
        //На современные устройства сцена создана в разрешении        

        float responseHeight = Screen.height / 768f;

        LayoutGroup.constraintCount = this._displayedFriendsCount;
        LayoutGroup.spacing         = new Vector2(LayoutSpacingX * (1f / responseHeight), 0);
        LayoutGroup.startCorner     = GridLayoutGroup.Corner.UpperLeft;
        LayoutGroup.startAxis       = GridLayoutGroup.Axis.Horizontal;
        LayoutGroup.childAlignment  = TextAnchor.MiddleCenter;
        // With FixedColumnCount and constraintCount = _displayedFriendsCount, the tiles stand in
        // one row.
        LayoutGroup.constraint      = GridLayoutGroup.Constraint.FixedColumnCount;
        LayoutGroup.constraintCount = this._displayedFriendsCount;
    }

    /// <summary>
    /// The getter adds a GridLayoutGroup on first use. The setter destroys the current one when
    /// given null.
    /// </summary>
    private GridLayoutGroup LayoutGroup
    {
        get
        {
            if (this._gridLayoutGroup == null)
            {
                 this._gridLayoutGroup = this.gameObject.AddComponent<GridLayoutGroup>();
            }

            return _gridLayoutGroup;
        }
        set 
        { 
            if (value == null) {
                Destroy(this._gridLayoutGroup);
            }

            this._gridLayoutGroup = value; 
        }
    }

    /// <summary>
    /// Sorts the filtered list in place, with the highest score first, and copies up to
    /// _displayedFriendsCount entries. Fewer friends yield a shorter list.
    /// </summary>
    private List<FriendProfile> FindBestFriends(List<FriendProfile> friendsProfilesList)
    {
        friendsProfilesList.Sort(this.CorparizonProfiles);

        var needFriendsList = new List<FriendProfile>();
        for (int i = 0; i < this._displayedFriendsCount && i < friendsProfilesList.Count; i++)
        {
            needFriendsList.Add(friendsProfilesList[i]);
        }

        return needFriendsList;
    }

    /// <summary>
    /// Compares the second profile's score with the first, so the order is descending. For example,
    /// scores 100 and 300 give 300.CompareTo(100) &gt; 0, and profile1 sorts after profile2. Both
    /// profiles must have score data for the current level, which FindPassedLevelFriends ensures.
    /// </summary>
    private int CorparizonProfiles(FriendProfile profile1, FriendProfile profile2)
    {
        int levelNumber = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number;
        int profileFirestScoreInfoData = profile1.GetContainer<GameSessionDataContainer>().GetScoreInfoData(levelNumber).Score;
        int profileSecondScoreInfoData = profile2.GetContainer<GameSessionDataContainer>().GetScoreInfoData(levelNumber).Score;

        return profileSecondScoreInfoData.CompareTo(profileFirestScoreInfoData);
    }

    /// <summary>
    /// Keeps only friends whose profile has score data for the current level. Friends who never
    /// played it drop out here, before sorting reads their scores.
    /// </summary>
    private List<FriendProfile> FindPassedLevelFriends(List<FriendProfile> friendsProfilesList)
    {
        int levelNumber = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number;

        var friendsProfilesWithScoresList = new List<FriendProfile>();
        foreach (FriendProfile friendProfiles in friendsProfilesList)
        {
            if (friendProfiles.GetContainer<GameSessionDataContainer>().GetScoreInfoData(levelNumber) != null)
            {
                friendsProfilesWithScoresList.Add(friendProfiles);
            }
        }

        return friendsProfilesWithScoresList;
    }

    private void UnloadFriendsAvatars()
    {
        // Must not run before OnFriendsProfilesGeted has built the list. DeInit guards this with
        // _isInited.
        Assert.Test(this._friendScoresComponents != null, "Friends scores components list is null! Something wrong!");

        foreach (UIFriendScore friendScore in this._friendScoresComponents)
        {
            friendScore.UnloadAvatar();
            Destroy(friendScore.gameObject);
        }

        this._friendScoresComponents.Clear();
        // Setting the list to null marks it as unbuilt until the next reply arrives.
        this._friendScoresComponents = null;
    }
}
