/// <summary>
/// Holds life regeneration settings. RegenerationTime is in seconds, for example 2 × 60 = 120.
/// </summary>
public class LifeSettingsEditorDataContainer : IStorageDataContainer
{
	public LifeSettingsEditorDataContainer ()
	{
	}

	#region Implemented abstract members of IStorageDataContainer
	/// <summary>
	/// A missing RegenerationTime loads as 480, which is 8 × 60, and a missing MaxLivesCount as 0,
	/// not as the reset values.
	/// </summary>
	public void Load (StorageBase storage, string prefix = "")
	{
		Reset();
		RegenerationTime = storage.LoadValue(prefix + "RegenerationTime", (int)(8.0f * 60.0f));
		MaxLivesCount = storage.LoadValue(prefix + "MaxLivesCount", 0);
	}

	public void Reset ()
	{
		RegenerationTime = (int)(2.0f * 60.0f);
		MaxLivesCount = 5;
	}

	public void Save (StorageBase storage, string prefix = "")
	{
		storage.SetValue(prefix + "RegenerationTime", this.RegenerationTime);
		storage.SetValue(prefix + "MaxLivesCount", this.MaxLivesCount);
	}
	#endregion
    public int RegenerationTime { get; set; }

    public int MaxLivesCount { get; set; }
}
