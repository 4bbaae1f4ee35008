/*
 * Holds one location's per-level score entries, at most one per level Number, and persists them as
 * a list under a fixed key with the prefix plus "Containers".
 */
using System.Collections.Generic;
public class LocationInfoDataContainer : IStorageDataContainer
{
    private const string ScoreInfoKey = "SCORE_INFO_KEY";
    public LocationInfoDataContainer()
    {
        Reset();
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        Containers.LoadFromStorage(storage, ScoreInfoKey, prefix + "Containers");
    }

    public void Reset()
    {
        Containers = new List<ScoreInfoDataContainer>();
    }

    public void Save(StorageBase storage, string prefix = "")
    {
        Containers.SaveToStorage(storage, ScoreInfoKey, prefix + "Containers");
    }

    /// <summary>
    /// An entry with the same Number is removed and the new one appended, so the latest result ends
    /// up last.
    /// </summary>
    public ScoreInfoDataContainer AddScoreInfoData(ScoreInfoDataContainer container)
    {
        var actualScoreInfo = Containers.Find(item => item.Number == container.Number);
        if (actualScoreInfo != null)
        {
            Containers.Remove(actualScoreInfo);
        }
        Containers.Add(container);
        return container;
    }

    public ScoreInfoDataContainer GetScoreInfoData(int level)
    {
        return Containers.Find(item => item.Number == level);
    }

    /// <summary>
    /// Not written by Save or read by Load, and Reset leaves it unchanged.
    /// </summary>
    public bool IsPassed
    {
        get;
        set;
    }

    private List<ScoreInfoDataContainer> Containers
    {
        get;
        set;
    }
}
