/// <summary>
/// Fields shared by every equipment and help item; a gold price of 0 means it sells for dia.
/// </summary>
public class ItemData
{
    public int index;
    public string prefName;
    public int limitLevel;
    public int gold;
    public int dia;
    public bool isPackageItem;
}
