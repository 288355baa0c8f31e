/// <summary>
/// Help item kinds; BuyPackageItem parses a help item's prefName into one of these names.
/// </summary>
public enum HelpItemType
{
    DiableWind,
    Zoom,
}
