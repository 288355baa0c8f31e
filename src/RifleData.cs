/// <summary>
/// A rifle; durability -1 never wears, and repair prices are per missing durability point.
/// </summary>
public class RifleData : ItemData
{
    public float power;
    public float reloadSpeed;
    public int durability;
    public int repairDurabilityDia;
    public int repairDurabilityGold;

    public int GetRepairPriceDia(int durability)
    {
        return (100 - durability) * repairDurabilityDia;
    }

    public int GetRepairPriceGold(int durability)
    {
        return (100 - durability) * repairDurabilityGold;
    }
}
