/// <summary>
/// Signs the player in to the game services.
/// </summary>
public class LoginManager : Singleton<LoginManager>
{
    public void Initialize()
    {
        EasyMobile.GameServices.Init();
    }
}
