/// <summary>
/// Item data for gear, adding a win bonus and a lose bonus.
/// </summary>
public class ArmData : ItemData
{
    public float winBonus;
    public float loseBonus;
}
