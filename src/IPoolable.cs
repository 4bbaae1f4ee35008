/// <summary>
/// Contract for pooled objects: an activity flag, a state reset, load and unload.
/// </summary>
public interface IPoolable
{
	bool IsActiveState
	{
		get;
	}
	
	void ResetState();

	void Load();

	void UnLoad();
}
