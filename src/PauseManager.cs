using UnityEngine;

/// <summary>
/// Pauses the game. Level logic, taps on mobs and the score bar read IsPausing and stop themselves;
/// the time scale drops to 0 as well, so game-time animations and delays stop, while UI that must
/// keep moving runs on unscaled time.
/// </summary>
public class PauseManager : Singleton<PauseManager>
{
    public bool IsPausing { get; private set; }

    public void PauseGame()
    {
        IsPausing = true;
        Time.timeScale = 0;
    }

    public void UnPauseGame()
    {
        IsPausing = false;
        Time.timeScale = 1;
    }
}
