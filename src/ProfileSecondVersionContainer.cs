/*
 * Stores the extra life slots granted beyond the balance setting and the profile format version,
 * under fixed keys that ignore the prefix argument. Reset clears only AdditionalLives, so
 * ProfileVersion survives a reset. It becomes 1 only through the parameterless constructor or a
 * load that finds no stored version.
 */
using Assets.Scripts.GameLogic.Utils;

public class ProfileSecondVersionContainer : IStorageDataContainer
{
    private const string ProfileVersionKey = "PROFILE_VERSION";
    private const string AdditionalLivesKey = "ADDITIONAL_LIVES";

    public ProfileSecondVersionContainer()
    {
        Reset();
        ProfileVersion = 1;
    }

    /// <summary>
    /// Copies both values directly without calling Reset.
    /// </summary>
    public ProfileSecondVersionContainer(ProfileSecondVersionContainer container)
    {
        AdditionalLives = container.AdditionalLives;
        ProfileVersion = container.ProfileVersion;
    }

    public void Save(StorageBase storage, string prefix = "")
    {
        storage.SetValue(AdditionalLivesKey, AdditionalLives);
        storage.SetValue(ProfileVersionKey, ProfileVersion);
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        Reset();
        AdditionalLives = storage.LoadValue<int>(AdditionalLivesKey, 0);
        ProfileVersion = storage.LoadValue<int>(ProfileVersionKey, 1); 
    }

    public void Reset()
    {
        AdditionalLives = 0;
    }

    public int ProfileVersion
    {
        get; set;
    }


    public int AdditionalLives
    {
        get;
        set;
    }
}
