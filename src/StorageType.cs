/// <summary>
/// Format a storage handler reports; Binary, its only member, is the default.
/// </summary>
public enum StorageType
{
    Binary
}
