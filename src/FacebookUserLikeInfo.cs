/*
 * Holds an id, category and name filled from Graph API field names. Any other field name is
 * ignored without notice, whereas FacebookUserInfo logs it.
 */
using System;

public class FacebookUserLikeInfo
{
	#region CONSTRUCTION
	public FacebookUserLikeInfo()
	{
	}
	#endregion

	#region FUNCTIONS
	public void SetDataByGraphAPIFieldName(string fieldName, string data)
	{
		switch (fieldName)
		{
			case "id":
				Id = data;
				break;
			case "category":
				Category = data;
				break;
			case "name":
				Name = data;
				break;
		}
	}
	#endregion

	#region PROPERTIES
	public String Name
	{
		get;
		set;
	}

	public String Category
	{
		get;
		set;
	}

	public String Id
	{
		get;
		set;
	}
	#endregion
}
