/// <summary>
/// A group of values that saves itself to a storage and loads itself back. The prefix goes in
/// front of every key, so several containers of one type can share a storage.
/// </summary>
public interface IStorageDataContainer
{
    void Load(StorageBase storage, string prefix = "");

    void Save(StorageBase storage, string prefix = "");

    void Reset();
}
