/// <summary>
/// One level result identified by location and level, saved as four values keyed by the prefix plus
/// the field name. Each entry needs its own prefix or it overwrites the others.
/// </summary>
public class ScoreInfo : IStorageDataContainer
{
    public ScoreInfo()
    {
        Reset();
    }

    /// <summary>
    /// Sets all four fields itself, so Reset is not called.
    /// </summary>
    public ScoreInfo(int level, int location, int score, int stars)
    {
        Level = level;
        Location = location;
        Score = score;
        Stars = stars;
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

    public int Score
    {
        get;
        set;
    }

    public int Stars
    {
        get;
        set;
    }

    public void Save(StorageBase storage, string prefix = "")
    {
        storage.SetValue(prefix + "Location", Location);
        storage.SetValue(prefix + "Level", Level);
        storage.SetValue(prefix + "Score", Score);
        storage.SetValue(prefix + "Stars", Stars);
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        // A missing key gives the same values Reset does: 1 for Location and Level, 0 for Score
        // and Stars.
        Location = storage.LoadValue(prefix + "Location", 1);
        Level = storage.LoadValue(prefix + "Level", 1);
        Score = storage.LoadValue(prefix + "Score", 0);
        Stars = storage.LoadValue(prefix + "Stars", 0);
    }

    public void Reset()
    {
        Location = 1;
        Level = 1;
        Score = 0;
        Stars = 0;
    }

    public override string ToString()
    {
        return string.Format("Location: {0}, Level: {1}, Score: {2}, Stars: {3}", Location, Level, Score, Stars);
    }
}
