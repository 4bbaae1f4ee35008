/// <summary>
/// The root of the debug menu.
/// </summary>
public interface IDebugMenu
{
    /// <summary>
    /// Hides the menu.
    /// </summary>
    void Disable();
}
