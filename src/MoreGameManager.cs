using System.Collections;

/// <summary>
/// The publisher's other games; the list comes from the network, so there is none here.
/// </summary>
public class MoreGameManager : Singleton<MoreGameManager>
{
    public IEnumerator Initialize()
    {
        yield break;
    }
}
