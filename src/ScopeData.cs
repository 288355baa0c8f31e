/// <summary>
/// Item data for scopes, adding a zoom value.
/// </summary>
public class ScopeData : ItemData
{
    public float zoom;
}
