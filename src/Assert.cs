using UnityEngine;

/// <summary>
/// The project's checks. A failed test or a logged message is reported as an error, and the game
/// goes on.
/// </summary>
public static class Assert
{
    public static void Test(bool condition, string message)
    {
        if (!condition)
        {
            Log(message);
        }
    }

    public static void Log(string message)
    {
        Debug.LogError("Assert: " + message);
    }
}
