using UnityEngine;

/// <summary>
/// Knows the player's language, which the game server uses to answer in it.
/// </summary>
public class LocaleManager : SingletonGameObject<LocaleManager>
{
    public SystemLanguage SystemLanguage
    {
        get { return Application.systemLanguage; }
    }
}
