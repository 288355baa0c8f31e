/*
 * Holds global state shared across scripts, plus helpers for resources, language and region.
 * ResourceLoad puts an optional cache in front of Resources.Load. A path already cached is
 * returned at once, whatever cache flag the caller passes. The language helpers map Korean to
 * Korean and every other language to English. The region helpers read the current region's
 * two-letter code: one stores in Prefs whether it is in the GDPR list, the other stores it in
 * userCountryCode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Util;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Game-wide state and helpers: the user, resource loading, device language and region.
/// </summary>
public static class Common
{
    public static UserInfo mainUserInfo;
    public static InGameManager InGameManager;

    public static bool isGDPRCountry = true;
    public static string userCountryCode = "";
    public static int randomShowPackageProbability = 30;

    // EU and EEA countries, where GDPR consent is asked.
    private static readonly string[] gdprCountryCodes =
    {
        "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT",
        "LV", "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO",
    };

    private static Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();

    public static Object ResourceLoad(string path, FileType type = FileType.prefab, bool cache = false)
    {
        Object resource;
        // A path cached after a failed load holds null, and that null is returned here without
        // loading again.
        if (resourceCache.TryGetValue(path, out resource))
            return resource;

        resource = Resources.Load(path);
        if (cache)
            resourceCache[path] = resource;

        return resource;
    }

    public static LanguageType GetSystemLanguage()
    {
        return Application.systemLanguage == SystemLanguage.Korean ? LanguageType.Korean : LanguageType.English;
    }

    public static string GetDeviceLangByAds()
    {
        return Application.systemLanguage == SystemLanguage.Korean ? "kr" : "en";
    }

    public static void GetGDPRCountryCode()
    {
        // The match is exact, so the region code must equal one of the upper-case entries, e.g.
        // "DE".
        bool isEU = Array.IndexOf(gdprCountryCodes, RegionInfo.CurrentRegion.TwoLetterISORegionName) >= 0;
        Prefs.SetBoolean(PrefsKeys.is_GDPR_EU_Country, isEU);
    }

    public static void GetCountryCode()
    {
        userCountryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }
}
