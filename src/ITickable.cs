/// <summary>
/// Something advanced once per frame by its owner's Update.
/// </summary>
public interface ITickable
{
    void Tick();
}
