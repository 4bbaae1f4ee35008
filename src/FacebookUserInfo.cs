/*
 * Holds one Facebook user's id, name and avatar URI plus an optional friend list, filled one Graph
 * API field at a time through SetDataByGraphAPIFieldName.
 */
using System.Collections;
using System.Collections.Generic;

public class FacebookUserInfo
{
	#region CONSTRUCTION
	public FacebookUserInfo()
		: this(string.Empty, string.Empty, string.Empty)
	{
	}

	/// <summary>
	/// The copy takes only name, id and avatar; FriendsInfosList is set to null rather than shared.
	/// </summary>
	public FacebookUserInfo(FacebookUserInfo info)
		: this(info.Name, info.ID, info.AvatarURI)
	{
	}

	public FacebookUserInfo(string name, string id, string avatarURI)
	{
		ID = id;
		Name = name;
		AvatarURI = avatarURI;
		FriendsInfosList = null;
	}
	#endregion

	#region FUNCTIONS
	public void SetDataByGraphAPIFieldName(string field, object data)
	{
		switch (field)
		{
			case "id":
				ID = data.ToString();
				break;
			case "name":
				Name = data.ToString();
				break;
			case "picture":
				AvatarURI = GetAvatarURIFromResponceData(data);
				break;
			default :
				Assert.Log("Undefined facebook responce field " + field);
				break;
		}
	}

	private string GetAvatarURIFromResponceData(object data)
	{
		var pictureNode = data as IDictionary;
		Assert.Test(data != null, "Bad facebook picture data!");

		var pictureData = pictureNode.GetDictionary("data");

		var isSilhouette = pictureData.GetBool("is_silhouette");
		// When is_silhouette is true the URI is empty, so callers can test for a missing avatar by
		// checking for an empty string.
		return isSilhouette ? string.Empty : pictureData["url"].ToString();
	}
	#endregion

	#region OVERRIDED
	public override string ToString()
	{
		string result = "ID: " + ID + "\n\r";
		// The friend count appears only when the list is non-null and non-empty, as in "Name: Ann
		// (2 friends)"; each line ends with \n\r.
		int friendsCount =( FriendsInfosList != null && FriendsInfosList.Count > 0) ? FriendsInfosList.Count : 0;
		result += "Name: " + Name + (friendsCount > 0 ? " (" + friendsCount + " friends)" : string.Empty) + "\n\r";
		result += "AvatarPath: " + AvatarURI + "\n\r";
		return result;
	}
	#endregion

	#region PROPERTIES
	public string ID
	{
		get;
		set;
	}

	public string Name
	{
		get;
		set;
	}

	public string AvatarURI
	{
		get;
		set;
	}

	public List<FacebookUserInfo> FriendsInfosList
	{
		get;
		set;
	}
	#endregion
}
