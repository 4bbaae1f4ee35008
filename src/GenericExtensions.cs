using System.Collections.Generic;

/// <summary>
/// Stores a list of containers: the count under prefix + countKey, and item i under the prefix
/// prefix + i.
/// </summary>
public static class GenericExtensions
{
    public static void SaveToStorage<T>(this List<T> list, StorageBase storage, string countKey, string prefix) where T : IStorageDataContainer
    {
        storage.SetValue(prefix + countKey, list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Save(storage, prefix + i);
        }
    }

    /// <summary>
    /// Replaces the list's items with the stored ones.
    /// </summary>
    public static void LoadFromStorage<T>(this List<T> list, StorageBase storage, string countKey, string prefix) where T : IStorageDataContainer, new()
    {
        list.Clear();
        int count = storage.LoadValue(prefix + countKey, 0);
        for (int i = 0; i < count; i++)
        {
            var item = new T();
            item.Load(storage, prefix + i);
            list.Add(item);
        }
    }
}
