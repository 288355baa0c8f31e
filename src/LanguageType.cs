/// <summary>
/// String table languages; LoadTable puts the value's name in the file name.
/// </summary>
public enum LanguageType
{
    English,
    Korean,
}
