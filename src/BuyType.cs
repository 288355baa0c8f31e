/// <summary>
/// Currency of a purchase; rifleRepair charges gold for Gold and cash otherwise.
/// </summary>
public enum BuyType
{
    Gold,
    Dia,
    Size,
}
