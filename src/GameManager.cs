/// <summary>
/// Lives for the whole run, so coroutines that must outlast a scene load (scene loading, binary
/// resource loading) run on it; it also tells whether a level is being played.
/// </summary>
public class GameManager : SingletonGameObject<GameManager>
{
    /// <summary>
    /// Set by the Game scene while it is loaded.
    /// </summary>
    public bool IsGameStarted;
}
