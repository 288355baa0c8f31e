/// <summary>
/// A consumable help item; prefName is a HelpItemType name.
/// </summary>
public class HelpItemData : ItemData
{
}
