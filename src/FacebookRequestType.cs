/// <summary>
/// Request verb that GraphRequest sends to the Facebook Graph API.
/// </summary>
public enum FacebookRequestType
{
	GET,
	POST,
	DELETE,
	PUT
}
