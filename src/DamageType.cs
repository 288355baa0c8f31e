/// <summary>
/// Names the two damage kinds, Normal (value 0) and HeadShot (value 1).
/// </summary>
public enum DamageType
{
    Normal,
    HeadShot,
}
