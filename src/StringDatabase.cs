/*
 * Holds the current language's strings. Initialize replaces the whole table. LoadTable falls back
 * to the English file when the language's file is missing. GetString returns the key itself when
 * there is no entry, e.g. an unknown "Title" gives "Title".
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's string table (Data/GameString_{language}), English when the language has none.
/// </summary>
public static class StringDatabase
{
    private static Dictionary<string, string> strings = new Dictionary<string, string>();

    public static void Initialize(LanguageType language)
    {
        strings = LoadTable("GameString", language);
    }

    public static string GetString(string key)
    {
        string text;
        return strings.TryGetValue(key, out text) ? text : key;
    }

    public static Dictionary<string, string> LoadTable(string name, LanguageType language)
    {
        // The enum name becomes part of the file name, e.g. GameString_Korean.
        TextAsset textAsset = Resources.Load(ResourcePath.GameDataPath + "/" + name + "_" + language) as TextAsset;
        if (textAsset == null)
            textAsset = Resources.Load(ResourcePath.GameDataPath + "/" + name + "_" + LanguageType.English) as TextAsset;

        return JsonMapper.ToObject<Dictionary<string, string>>(textAsset.text);
    }
}
