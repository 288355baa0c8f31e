/*
 * Keys for values stored in Prefs, such as the saved user JSON.
 */
namespace Assets.Scripts.Util
{
    public enum PrefsKeys
    {
        ApplyPrivate,
        is_GDPR_EU_Country,
        isFirstPlay,
        PackageTodayNoShow,
        UserInfo,
    }
}
