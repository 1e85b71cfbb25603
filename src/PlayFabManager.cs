using System.Collections.Generic;
using System.Globalization;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Sends the player's figures to PlayFab: a login with an id kept in PlayerPrefs, the display
/// name with the questionnaire answers, and one event at the end of each level.
/// </summary>
public class PlayFabManager
{
    public static string PLAYER_NAME = "";
    /// <summary>
    /// One answer a menu option, flipped by MenuManager.Questionaire.
    /// </summary>
    public static bool[] questionaires = new bool[4];
    public static float questionaires_VideoGameHoursPerWeek;

    /// <summary>
    /// Logs in once. A new player gets an id saved under "PlayFabCustomID", and the name "P_" + id
    /// until the account has a display name.
    /// </summary>
    public static void InitCheck()
    {
        if (PlayFabClientAPI.IsClientLoggedIn()) return;

        string customID = PlayerPrefs.GetString("PlayFabCustomID", "");
        if (customID == "")
        {
            customID = System.Guid.NewGuid().ToString("N").Substring(0, 10);
            PlayerPrefs.SetString("PlayFabCustomID", customID);
        }
        PLAYER_NAME = "P_" + customID;

        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
        {
            CustomId = customID,
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams { GetPlayerProfile = true },
        }, OnLoginSuccess, OnError);
    }

    private static void OnLoginSuccess(LoginResult result)
    {
        string displayName = result.InfoResultPayload?.PlayerProfile?.DisplayName;
        if (!string.IsNullOrEmpty(displayName))
        {
            PLAYER_NAME = displayName;
        }
    }

    private static void OnError(PlayFabError error)
    {
        Debug.LogError(error.GenerateErrorReport());
    }

    public static void UpdateName(string name)
    {
        PLAYER_NAME = name;
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = name }, result => { }, OnError);

        var answers = new Dictionary<string, string>
        {
            { "Questionaires", string.Join(",", questionaires) },
            { "VideoGameHoursPerWeek", questionaires_VideoGameHoursPerWeek.ToString(CultureInfo.InvariantCulture) },
        };
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = answers }, result => { }, OnError);
    }

    public static void LevelEnd(float gameTime, int restartTimes, float specialValue, int level, bool isCompleted)
    {
        var body = new Dictionary<string, object>
        {
            { "Level", level },
            { "Time", gameTime },
            { "RestartTimes", restartTimes },
            { "SpecialValue", specialValue },
            { "Completed", isCompleted },
        };
        PlayFabClientAPI.WritePlayerEvent(new WriteClientPlayerEventRequest { EventName = "level_end", Body = body }, result => { }, OnError);
    }
}
