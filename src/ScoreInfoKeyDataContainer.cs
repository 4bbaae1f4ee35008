/// <summary>
/// The location-and-level half of a score record, stored under the prefix plus each field name.
/// </summary>
public class ScoreInfoKeyDataContainer : IStorageDataContainer
{
    public ScoreInfoKeyDataContainer(int level, int location)
    {
        Level = level;
        Location = location;
    }

    public ScoreInfoKeyDataContainer()
    {
        Reset();
    }
    
    public void Load(StorageBase storage, string prefix = "")
    {
        // Missing keys fall back to 1, as in Reset. These names do not overlap the Score and Stars
        // names of the value half, so both halves can share one prefix.
        Location = storage.LoadValue(prefix + "Location", 1);
        Level = storage.LoadValue(prefix + "Level", 1);
    }

    public void Reset()
    {
        Location = 1;
        Level = 1;

    }

    public void Save(StorageBase storage, string prefix = "")
    {
        storage.SetValue(prefix + "Location", Location);
        storage.SetValue(prefix + "Level", Level);
    }

    public override string ToString()
    {
        return string.Format("Location: {0}, Level: {1}", Location, Level);
    }

    public int Location
    {
        get;
        set;
    }

    public int Level
    {
        get;
        set;
    }
}
