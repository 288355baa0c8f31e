/// <summary>
/// Computer opponents for the multiplayer modes; they need no setup.
/// </summary>
public class MultiAIManager : Singleton<MultiAIManager>
{
    public void Initialize()
    {
    }
}
