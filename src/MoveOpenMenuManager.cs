/// <summary>
/// Opens a menu asked for from outside the game; none is asked for here.
/// </summary>
public class MoveOpenMenuManager : Singleton<MoveOpenMenuManager>
{
    public void Initialize()
    {
    }
}
