using System.Text;
using EasyMobile;
using LitJson;
using UnityEngine;

/// <summary>
/// Writes the user's save to the game services' saved games.
/// </summary>
public class CloudSaveManager : Singleton<CloudSaveManager>
{
    private const string SavedGameName = "UserInfo";

    /// <summary>
    /// When notify is set, the listener gets method with the result text once the write ends.
    /// </summary>
    public void CloudSave(GameObject listener, string method, bool notify)
    {
        byte[] data = Encoding.UTF8.GetBytes(JsonMapper.ToJson(Common.mainUserInfo));

        GameServices.SavedGames.OpenWithAutomaticConflictResolution(SavedGameName, (savedGame, openError) =>
        {
            if (openError == null)
                GameServices.SavedGames.WriteSavedGameData(savedGame, data, (written, writeError) => SendResult(listener, method, notify, writeError));
            else
                SendResult(listener, method, notify, openError);
        });
    }

    private void SendResult(GameObject listener, string method, bool notify, string error)
    {
        if (notify)
            listener.SendMessage(method, StringDatabase.GetString(error == null ? "UI_CloudSaveSuccess" : "UI_CloudSaveFail"));
    }
}
