using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that keeps a list of data containers in a storage named after the handler type:
/// Load fills the containers from the storage, Save writes them to it and then to its file.
/// </summary>
public class StorageHandler<T> : SingletonGameObject<T> where T : StorageHandler<T>
{
    [SerializeField]
    protected StorageType _storageType = StorageType.Binary;

    protected StorageBase _storage;

    protected List<IStorageDataContainer> _storageDataContainersList = new List<IStorageDataContainer>();

    protected bool _isSavingToFileStarted;

    /// <summary>
    /// Raised after every Save, once the file write is over.
    /// </summary>
    public Action EventDataSavedToFile;

    protected override void Init()
    {
        base.Init();
        _storage = new BinaryStorage(typeof(T).Name);
    }

    public void AddDataContainer(IStorageDataContainer container)
    {
        _storageDataContainersList.Add(container);
    }

    /// <summary>
    /// The first container of the type, or null.
    /// </summary>
    public X GetContainer<X>() where X : class, IStorageDataContainer
    {
        return _storageDataContainersList.Find(container => container is X) as X;
    }

    public virtual bool Load()
    {
        LoadStorage();
        return LoadFromStorage(_storage);
    }

    public virtual bool Save()
    {
        _isSavingToFileStarted = true;
        Save(_storage);
        bool isSaved = (_storage as BinaryStorage).Save();
        _isSavingToFileStarted = false;

        EventDataSavedToFile.SafeInvoke();
        return isSaved;
    }

    /// <summary>
    /// Writes the containers to the given storage only.
    /// </summary>
    public virtual void Save(StorageBase storage)
    {
        _storageDataContainersList.ForEach(container => container.Save(storage));
    }

    public virtual void Reset()
    {
        _storageDataContainersList.ForEach(container => container.Reset());
    }

    /// <summary>
    /// Loads the containers from bytes of a storage file. Bytes that do not parse change nothing
    /// and give false.
    /// </summary>
    public bool TryLoadFromBytes(byte[] bytes)
    {
        var storage = new BinaryStorage();
        return storage.LoadFromBytes(bytes) && LoadFromStorage(storage);
    }

    /// <summary>
    /// Reads the storage file into the storage.
    /// </summary>
    protected virtual bool LoadStorage()
    {
        return (_storage as BinaryStorage).Load();
    }

    protected virtual bool LoadFromStorage(StorageBase storage)
    {
        _storageDataContainersList.ForEach(container => container.Load(storage));
        return true;
    }

    public StorageType CurrentStorageType
    {
        get { return _storageType; }
    }
}
