/// <summary>
/// The score-and-stars half of a score record, stored under the prefix plus each field name.
/// </summary>
public class ScoreInfoValueDataContainer : IStorageDataContainer
{
    public ScoreInfoValueDataContainer(int score, int stars)
    {
        Score = score;
        Stars = stars;
    }

    public ScoreInfoValueDataContainer()
    {
        Reset();
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        // Missing keys read as 0, matching Reset. The two-argument constructor sets both fields
        // without calling Reset.
        Score = storage.LoadValue(prefix + "Score", 0);
        Stars = storage.LoadValue(prefix + "Stars", 0);
    }

    public void Reset()
    {
        Score = 0;
        Stars = 0;
    }

    public void Save(StorageBase storage, string prefix = "")
    {
        storage.SetValue(prefix + "Score", Score);
        storage.SetValue(prefix + "Stars", Stars);
    }

    public override string ToString()
    {
        return string.Format("Score: {0}, Stars: {1}", Score, Stars);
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
