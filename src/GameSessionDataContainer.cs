/*
 * Holds the player's session progress (gold, stars, bonus counts, per-level scores, tutorial,
 * comics and location markers, mute flags and the shared life-timer object) and copies it to and
 * from a StorageBase. Load always starts with Reset, so a value missing from storage falls back
 * either to the LoadValue default or to what Reset put there. Gold is the exception: it lives in
 * Unity PlayerPrefs under its own key and is flushed on every Save, while everything else goes
 * through the storage argument. The life object is created once and only its fields are rewritten,
 * so code holding it keeps seeing current values.
 */
using Assets.Scripts.GameLogic.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class GameSessionDataContainer : IStorageDataContainer
{
    private const int StartGoldValue = 0;

    /// <summary>
    /// These keys are written without the prefix argument. Only the bonus pairs and the score list
    /// take the prefix, so instances saved with different prefixes still share every plain value.
    /// </summary>
    private const string GoldKey = "GOLD";
    private const string BonusesCountKey = "BONUS_COUNT";
    private const string ScoreInfoKey = "SCORE_INFO";
    private const string StarsKey = "STARS";
    private const string LastUsedStarBonusKey = "LAST_USED_STAR_BONUS";
    private const string LastCompletedTutoroalKey = "LAST_COMPLETED_TUTORIAL";
    private const string LastViewedComicsKey = "LAST_VIEWED_COMICS";
    private const string LastOpenedLocationKey = "LAST_OPENED_LOCATION";
    private const string SoundMuteKey = "SOUND_MUTE";
    private const string MusicMuteKey = "MUSIC_ENABLED";
    private const string CurrentLifesCountKey = "CURRENT_LIFES_COUNT";
    private const string RespawnTimeKey = "RESPAWN_TIME";
    private const string lifeLastDateTimeKey = "LAST_DATE_TIME";
    public UnityEngine.GameObject _shopTxt;


    private int _gold;
    /// <summary>
    /// Receives the old and new gold amounts on every assignment to Gold, including those made by
    /// Reset and Load.
    /// </summary>
    public Action<int, int> OnChangeGoldCount;
    private CurrentLifesCountDataContainer _lifeDataContainer;
    /// <summary>
    /// Reset replaces this list with a new instance, so a reference kept from before a Load or
    /// Reset no longer sees current scores.
    /// </summary>
    public List<ScoreInfoDataContainer> _scoreList;
    public GameSessionDataContainer()
    {
        // Created before Reset because Reset writes the life count and respawn time through this
        // object. It is never replaced afterwards.
        _lifeDataContainer = new CurrentLifesCountDataContainer();
        Reset();
    }

    [System.Diagnostics.Conditional("DEBUG_GAME_SESSION_DATA_CONTAINER")]
    public void Log(string message)
    {
        UnityEngine.Debug.Log("GameSessionDataContainer " + message);
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        // Reset gives the bonus dictionary its three zero entries and an empty score list, which
        // the reads below then overwrite or fill.
        Reset();

        CurrentLifesCountDataContainer.CurrentLifesCount = storage.LoadValue<int>(CurrentLifesCountKey, 0);
        CurrentLifesCountDataContainer.RespawnTime = storage.LoadValue<int>(RespawnTimeKey, -2);
        // Parsed in the invariant culture to match the month-first format Save writes. A string
        // that does not parse makes DateTime.Parse throw and stops the load here.
        CurrentLifesCountDataContainer.startDateTime = DateTime.Parse( storage.LoadValue<string>(lifeLastDateTimeKey,"1/1/2014 0:0:0"), CultureInfo.InvariantCulture);
        // Gold comes from PlayerPrefs, not the storage argument. A stored value that is not a
        // whole number makes int.Parse throw before the remaining values are read.
        Gold = int.Parse( UnityEngine.PlayerPrefs.GetString("dddd", "0"));

        Stars = storage.LoadValue<int>(StarsKey, 0);
        LastUsedStarBonus = storage.LoadValue<int>(LastUsedStarBonusKey, 0);
        LastCompletedTutoroal = storage.LoadValue<int>(LastCompletedTutoroalKey, 0);
        LastViewedComics = storage.LoadValue<int>(LastViewedComicsKey, -1);
        LastOpenedLocation = storage.LoadValue<int>(LastOpenedLocationKey, -1);
        SoundMute = storage.LoadValue<bool>(SoundMuteKey, false);
        MusicMute= storage.LoadValue<bool>(MusicMuteKey, false);
        LoadBonuses(storage, BonusesCountKey, prefix);
        // Read with the same key and prefix + "Score_list" that Save passes to SaveToStorage.
        _scoreList.LoadFromStorage(storage, ScoreInfoKey, prefix + "Score_list");
    }

    public void Save(StorageBase storage, string prefix = "")
    {
        storage.SetValue<int>(CurrentLifesCountKey, CurrentLifesCountDataContainer.CurrentLifesCount);
        // Written month first in the invariant culture, which Load parses it with.
        storage.SetValue<string>(lifeLastDateTimeKey, CurrentLifesCountDataContainer.startDateTime.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
        storage.SetValue<int>(RespawnTimeKey, CurrentLifesCountDataContainer.RespawnTime);
        // PlayerPrefs.Save writes gold out immediately, separately from the storage argument.
        UnityEngine.PlayerPrefs.SetString("dddd", Gold.ToString());
        UnityEngine.PlayerPrefs.Save();
        storage.SetValue<int>(StarsKey, Stars);
        storage.SetValue<int>(LastUsedStarBonusKey, LastUsedStarBonus);
        storage.SetValue<int>(LastCompletedTutoroalKey, LastCompletedTutoroal);
        storage.SetValue<int>(LastViewedComicsKey, LastViewedComics);
        storage.SetValue<int>(LastOpenedLocationKey, LastOpenedLocation);
        storage.SetValue<bool>(SoundMuteKey, SoundMute);
        storage.SetValue<bool>(MusicMuteKey, MusicMute);

        SaveBonuses(storage, BonusesCountKey, prefix);
        _scoreList.SaveToStorage(storage, ScoreInfoKey, prefix + "Score_list");
    }

    public void Reset()
    {
        // Assigning through the property fires OnChangeGoldCount, so a reset reports the change
        // from the current amount to 0.
        Gold = StartGoldValue;
        Stars = 0;
        LastUsedStarBonus = 0;
        LastCompletedTutoroal = -1;
        LastViewedComics = -1;
        LastOpenedLocation = -1;
        MusicMute = false;
        SoundMute = false;

        var dictionary = new Dictionary<BonusType, int>(3);
        dictionary.Add(BonusType.BallGun, 0);
        dictionary.Add(BonusType.MagicEraser, 0);
        dictionary.Add(BonusType.Minefield, 0);
        BonusesList = dictionary;
        _scoreList = new List<ScoreInfoDataContainer>();

        CurrentLifesCountDataContainer.CurrentLifesCount = 0;
        // -2 is also the Load default when nothing is stored. The life controller uses -1 once
        // lives are full.
        CurrentLifesCountDataContainer.RespawnTime = -2;
    }

    public int Gold 
    {
        get
        {
            return _gold;
        }
        set
        {
            // The handler runs before _gold changes, so Gold still reads the old amount inside it.
            // For example, going from 10 to 25 calls it with (10, 25) while Gold is 10.
            OnChangeGoldCount.SafeInvoke(_gold, value);
            _gold = value;

        }
    }

    public Location CurrentLocation
    {
        get; set;
    }

    public Level CurrentLevel
    {
        get; set;
    }

    public int LastPassedLevel
    {
        get
        {
            // AddScoreInfoData keeps one entry per level Number, so this is the count of distinct
            // levels recorded. Results for levels 1, 2 and 2 again give 2.
            return _scoreList.Count;
        }
    }

    public ScoreInfoDataContainer AddScoreInfoData(ScoreInfoDataContainer container)
    {
        // An existing entry with the same Number is removed and the new one appended. The list
        // never holds two entries for one level, and the latest result sits last.
        var actualScoreInfo = _scoreList.Find(item => item.Number == container.Number);
        if (actualScoreInfo != null)
        {
            _scoreList.Remove(actualScoreInfo);
        }
        _scoreList.Add(container);
        return container;
    }

    public ScoreInfoDataContainer GetScoreInfoData(int level)
    {
        return _scoreList.Find(item => item.Number == level);
    }

    public Dictionary<BonusType, int> BonusesList
    {
        get;
        set;
    }

    public CurrentLifesCountDataContainer CurrentLifesCountDataContainer
    {
        get { return _lifeDataContainer; }
    }

    public int Stars
    {
        get;
        set;
    }

    public int LastUsedStarBonus
    {
        get;
        set;
    }

    public int LastCompletedTutoroal
    {
        get; set;
    }

    public bool SoundMute
    {
        get;
        set;
    }
    public bool MusicMute
    {
        get;
        set;
    }

    public int LastOpenedLocation
    {
        get;
        set;
    }

    public int LastViewedComics
    {
        get;
        set;
    }

    private void SaveBonuses(StorageBase storage, string countKey, string prefix)
    {
        // Keys are copied to an array so the loop has a fixed order. Entry i goes under prefix + i
        // + "key" and prefix + i + "value", for example "0key" and "0value" with an empty prefix.
        var bonusesList = BonusesList.Keys.ToArray<BonusType>();
        // The count is stored under countKey without the prefix, which is how LoadBonuses reads
        // it.
        storage.SetValue<int>(countKey, BonusesList.Keys.Count);
        for (int i = 0; i < bonusesList.Length; i++)
        {
            BonusType type = bonusesList[i];
            storage.SetValue<int>(prefix + i + "key", (int)type);
            storage.SetValue<int>(prefix + i + "value", BonusesList[type]);
        }
    }

    private void LoadBonuses(StorageBase storage, string countKey, string prefix)
    {
        int size = storage.LoadValue<int>(countKey, 0);

        for (int i = 0; i < size; i++)
        {
            // The stored integer is cast back to BonusType. A missing pair reads as 0 for both key
            // and value.
            BonusType key = (BonusType)storage.LoadValue<int>(prefix + i + "key", 0);
            int value = storage.LoadValue<int>(prefix + i + "value", 0);
            // The indexer overwrites the zero Reset placed there or adds an unseen type. If a type
            // appears twice in storage, the last value read wins.
            BonusesList[key] = value;
        }
    }
}
