using UnityEngine;

/// <summary>
/// What the game knows of the device and its own build.
/// </summary>
public class PlatformToolsManager : Singleton<PlatformToolsManager>
{
    public bool isiPhoneXDevice;
    public string clientVersion;
    // The build's version code (Android bundleVersionCode).
    public int clientVersionCode = 1;

    public void Initialize()
    {
        // Screens taller than 2:1 (iPhone X and later) need the notch layout.
        isiPhoneXDevice = (float)Screen.height / Screen.width > 2f;
        clientVersion = Application.version;
    }
}
