/// <summary>
/// File kind passed to ResourceLoad; prefab is its only value.
/// </summary>
public enum FileType
{
    prefab,
}
