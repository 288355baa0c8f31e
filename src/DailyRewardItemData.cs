/// <summary>
/// One day of the daily reward calendar; itemType is "coin", "cash", "zoomItem" or "windbreakItem".
/// </summary>
public class DailyRewardItemData
{
    public string itemType;
    public int value;
}
