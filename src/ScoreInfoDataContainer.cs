/// <summary>
/// A single level's score and stars, identified by Number, which the session and location
/// containers use to find and replace entries. Each field is stored under the prefix plus its name.
/// </summary>
public class ScoreInfoDataContainer : IStorageDataContainer
{
    public ScoreInfoDataContainer()
    {
        Reset();
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        // Missing keys load as 0, matching Reset, so an entry never written reads back as level 0
        // with no score.
        Number = storage.LoadValue<int>(prefix + "Number", 0);
        Score = storage.LoadValue<int>(prefix + "Score", 0);
        Stars = storage.LoadValue<int>(prefix + "Stars", 0);
    }

    public void Reset()
    {
        Number = 0;
        Score = 0;
        Stars = 0;
    }

    public void Save(StorageBase storage, string prefix = "")
    {
        storage.SetValue(prefix + "Number", Number);
        storage.SetValue(prefix + "Score", Score);
        storage.SetValue(prefix + "Stars", Stars);
    }

    /// <summary>
    /// Level number
    /// </summary>
    public int Number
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
}
