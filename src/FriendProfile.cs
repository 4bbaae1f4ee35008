/*
 * Holds the storage containers for a friend and fills them from storage. It uses the same
 * container layout and storage type as the given Profile. Raw bytes can only be loaded when that
 * storage type is binary; they are wrapped in a BinaryStorage and then handed to each container in
 * turn. The friend's ID and Facebook details are kept beside the containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendProfile
{
	protected List<IStorageDataContainer> _storageDataContainersList;
	private StorageType _storageType;

	public FriendProfile(Profile profile) : this(profile, new FacebookUserInfo())
	{
	}

	public FriendProfile(Profile profile, FacebookUserInfo facebookInfo)
	{
		ID = string.Empty;
		_storageType = profile.CurrentStorageType;
		_storageDataContainersList = profile.GetContainersListStructure();
		FacebookInfo = facebookInfo;
	}

	[System.Diagnostics.Conditional("DEBUG_FRIEND_PROFILE")]
	private void Log(string message)
	{
		Debug.Log("FriendProfile " + message);
	}
	
	public DCT GetContainer<DCT>() where DCT : class, IStorageDataContainer
	{
		// Returns the first container whose runtime type is DCT or derives from it, or null if
		// there is none.
		var container = _storageDataContainersList.Find(item => item is DCT);
		return container != null ? container as DCT : null;
	}

	public void LoadFromStorage(StorageBase storage)
	{
		_storageDataContainersList.ForEach(container => container.Load(storage, string.Empty));
	}

	public bool TryLoadFromBytes(Byte[] bytes)
	{
		// Bytes can only be read back through BinaryStorage, so any other storage type is refused
		// before anything is loaded.
		if (_storageType != StorageType.Binary)
		{
			Assert.Log("Only storagehandlers with binary storage can be loaded from bytes!");
			return false;
		}

		var storage = new BinaryStorage();
		storage.LoadFromBytes(bytes);

		LoadFromStorage(storage);

		return true;
	}

	public string ID { get; set; }

	public override int GetHashCode()
	{
		// The hash is the sum of the ID's character codes, so IDs made of the same characters in a
		// different order get the same hash. An empty ID hashes to 0.
		return ID.Aggregate(0, (current, c) => current + c);
	}

	public FacebookUserInfo FacebookInfo { get; set; }
}
