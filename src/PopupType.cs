/// <summary>
/// Popup button layouts; only MB_OKCancle shows Cancel.
/// </summary>
public enum PopupType
{
    MB_OK,
    MB_OKCancle,
}
