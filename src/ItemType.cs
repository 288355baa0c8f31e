/// <summary>
/// Item categories, in the order of MainMenuTab's first four values.
/// </summary>
public enum ItemType
{
    Rifle,
    Bullet,
    Sights,
    Gear,
}
