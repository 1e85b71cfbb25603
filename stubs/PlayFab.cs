// Stand-in for the PlayFab client service: the calls PlayFabManager makes, answered at once from a
// record file (playfab.json) in the data folder, each printed as one line. No network. As the
// service does, a login returns the profile only when asked, and a display name outside 3 to 25
// characters is refused.
using System;
using System.Collections.Generic;
using System.Text.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab.ClientModels
{
    public class GetPlayerCombinedInfoRequestParams { public bool GetPlayerProfile; }
    public class LoginWithCustomIDRequest { public string CustomId; public bool CreateAccount; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class PlayerProfileModel { public string DisplayName; }
    public class GetPlayerCombinedInfoResultPayload { public PlayerProfileModel PlayerProfile; }
    public class LoginResult { public string PlayFabId; public bool NewlyCreated; public GetPlayerCombinedInfoResultPayload InfoResultPayload; }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { public string DisplayName; }
    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }
    public class WriteClientPlayerEventRequest { public string EventName; public Dictionary<string, object> Body; }
    public class WriteEventResponse { public string EventId; }
}

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        public string GenerateErrorReport() => "PlayFab error: " + ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        public class Account
        {
            public string PlayFabId { get; set; }
            public string DisplayName { get; set; }
            public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        }

        public class PlayerEvent
        {
            public string PlayFabId { get; set; }
            public string EventName { get; set; }
            public string Body { get; set; }
        }

        /// <summary>What the service keeps: accounts by custom id, and every event written.</summary>
        public class Records
        {
            public Dictionary<string, Account> Accounts { get; set; } = new Dictionary<string, Account>();
            public List<PlayerEvent> Events { get; set; } = new List<PlayerEvent>();
        }

        static string customId;

        public static Records Read() => DataFile.Read<Records>("playfab.json");

        static void Write(Records records) => DataFile.Write("playfab.json", records);

        public static bool IsClientLoggedIn() => customId != null;

        public static void ForgetAllCredentials() => customId = null;

        /// <summary>
        /// When not logged in, this stub hands the error to the callback; the Unity SDK throws a
        /// PlayFabException instead.
        /// </summary>
        static bool LoggedIn(Action<PlayFabError> errorCallback, string call)
        {
            if (customId != null) return true;
            Console.WriteLine("PlayFab " + call + " refused: not logged in");
            errorCallback?.Invoke(new PlayFabError { ErrorMessage = "Must be logged in to call this method" });
            return false;
        }

        /// <summary>
        /// Callbacks run before the call returns here, whereas the service answers on a later
        /// frame.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Records records = Read();
            bool created = !records.Accounts.TryGetValue(request.CustomId, out Account account);
            if (created && !request.CreateAccount)
            {
                Console.WriteLine("PlayFab LoginWithCustomID " + request.CustomId + " refused: no such account");
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found" });
                return;
            }
            if (created)
            {
                account = new Account { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
                records.Accounts[request.CustomId] = account;
                Write(records);
            }
            customId = request.CustomId;
            Console.WriteLine($"PlayFab LoginWithCustomID {request.CustomId} -> PlayFabId {account.PlayFabId}, new {created}, display name \"{account.DisplayName}\"");
            GetPlayerCombinedInfoResultPayload payload = request.InfoRequestParameters?.GetPlayerProfile == true
                ? new GetPlayerCombinedInfoResultPayload { PlayerProfile = new PlayerProfileModel { DisplayName = account.DisplayName } }
                : null;
            resultCallback?.Invoke(new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created, InfoResultPayload = payload });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback, "UpdateUserTitleDisplayName")) return;
            if (request.DisplayName == null || request.DisplayName.Length < 3 || request.DisplayName.Length > 25)
            {
                Console.WriteLine($"PlayFab UpdateUserTitleDisplayName \"{request.DisplayName}\" refused: a display name takes 3 to 25 characters");
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "Invalid input parameters: DisplayName must be between 3 and 25 characters" });
                return;
            }
            Records records = Read();
            records.Accounts[customId].DisplayName = request.DisplayName;
            Write(records);
            Console.WriteLine($"PlayFab UpdateUserTitleDisplayName \"{request.DisplayName}\"");
            resultCallback?.Invoke(new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback, "UpdateUserData")) return;
            Records records = Read();
            foreach (KeyValuePair<string, string> pair in request.Data) records.Accounts[customId].Data[pair.Key] = pair.Value;
            Write(records);
            Console.WriteLine("PlayFab UpdateUserData " + JsonSerializer.Serialize(request.Data));
            resultCallback?.Invoke(new UpdateUserDataResult());
        }

        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback, "WritePlayerEvent")) return;
            Records records = Read();
            var e = new PlayerEvent { PlayFabId = records.Accounts[customId].PlayFabId, EventName = request.EventName, Body = JsonSerializer.Serialize(request.Body) };
            records.Events.Add(e);
            Write(records);
            Console.WriteLine("PlayFab WritePlayerEvent " + e.EventName + " " + e.Body);
            // EventId here is the number of events in the file, not an id made by the service.
            resultCallback?.Invoke(new WriteEventResponse { EventId = records.Events.Count.ToString() });
        }
    }
}
