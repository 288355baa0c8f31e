/// <summary>
/// Social sharing; nothing needs setting up without a network.
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    public void Initialize()
    {
    }
}
