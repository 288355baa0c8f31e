using UnityEngine;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// Typed access to PlayerPrefs by PrefsKeys; every Set is saved at once.
    /// </summary>
    public static class Prefs
    {
        public static void Initialize()
        {
            // PlayerPrefs loads its own file; nothing to prepare.
        }

        public static bool GetBoolean(PrefsKeys key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key.ToString(), defaultValue ? 1 : 0) == 1;
        }

        public static void SetBoolean(PrefsKeys key, bool value)
        {
            PlayerPrefs.SetInt(key.ToString(), value ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static string GetString(PrefsKeys key, string defaultValue)
        {
            return PlayerPrefs.GetString(key.ToString(), defaultValue);
        }

        public static void SetString(PrefsKeys key, string value)
        {
            PlayerPrefs.SetString(key.ToString(), value);
            PlayerPrefs.Save();
        }
    }
}
