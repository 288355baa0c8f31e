/// <summary>
/// Music tracks; PlayBGM loads the clip named after the value, e.g. bgm_lobby.
/// </summary>
public enum BGMSound
{
    bgm_lobby,
}
