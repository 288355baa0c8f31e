/// <summary>
/// A store package: the item indexes and amounts it grants.
/// </summary>
public class PackageData
{
    public int index;
    public string itemId;
    public bool isShow;
    public bool isNoAd;
    public int riflevalue;
    public int scopevalue;
    public int bulletvalue;
    public int armvalue;
    public int winditemvalue;
    public int zoomitemvalue;
    public int goldvalue;
    public int cashvalue;
    public string localPrice;
}
