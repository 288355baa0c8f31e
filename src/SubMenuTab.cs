/// <summary>
/// Equipment screen sub tabs; each value is the index into subButtons.
/// </summary>
public enum SubMenuTab
{
    Standard,
    Premium,
    Owned,
}
