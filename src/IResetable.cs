/// <summary>
/// Internal contract that exposes a single Reset method with no parameters.
/// </summary>
internal interface IResetable
{
	void Reset();
}
