/// <summary>
/// Item data for bullets, adding power and a wind decrease.
/// </summary>
public class BulletData : ItemData
{
    public float power;
    public float decreaseWind;
}
