/*
 * Small helpers. FormatComma groups thousands with commas regardless of device culture, e.g.
 * 1234567 gives "1,234,567". JsonDataContainsKey returns false for JSON that is not an object,
 * rather than asking it for keys.
 */
using System.Globalization;
using LitJson;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// Number formatting and JSON helpers.
    /// </summary>
    public static class FMUtil
    {
        public static string FormatComma(int value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public static bool JsonDataContainsKey(JsonData data, string key)
        {
            return data.IsObject && data.ContainsKey(key);
        }
    }
}
