/// <summary>
/// Equipment screen tabs; each value is the index into mainButtons.
/// </summary>
public enum MainMenuTab
{
    Rifle,
    Bullet,
    Sights,
    Gear,
    HelpItem,
}
