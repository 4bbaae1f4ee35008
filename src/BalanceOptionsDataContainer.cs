/// <summary>
/// Stores the balance version under the VERSION key: a new instance holds -1, while loading a
/// storage that lacks the key gives 1.
/// </summary>
public class BalanceOptionsDataContainer : IStorageDataContainer
{
    private const string VersionKey = "VERSION";


    public BalanceOptionsDataContainer()
    {
        Version = -1;
    }



    public void Reset()
	{
	}
	
	public void Save(StorageBase storage, string prefix = "")
	{
        storage.SetValue(VersionKey, Version);
	}

	public void Load(StorageBase storage, string prefix = "")
	{
		Version = storage.LoadValue(VersionKey, 1);
	}

    public int Version{ get; set; }
}
