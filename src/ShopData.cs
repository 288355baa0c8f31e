/// <summary>
/// One charge shop row: gold bought with cash, or cash bought in the store.
/// </summary>
public class ShopData
{
    // The cash tab's three caller names are one value.
    public enum ChargeType { _Gold, _Dia, _InApp = _Dia, _InGame = _Dia }

    public ChargeType type;
    public string itemId;
    public int value;
    public int bonus;
    public int bonusValue;
    public int totalValue;
    public int price;
    public string localPrice;
    public bool isShow;
}
