using System.Collections.Generic;

/// <summary>
/// The intro's string table (Data/IntroString_{language}), usable before the game data loads.
/// </summary>
public static class LocalStringDatabase
{
    private static Dictionary<string, string> strings = new Dictionary<string, string>();

    public static void Initialize(LanguageType language)
    {
        strings = StringDatabase.LoadTable("IntroString", language);
    }

    public static string GetString(string key)
    {
        string text;
        return strings.TryGetValue(key, out text) ? text : key;
    }
}
