// Stand-in for the KTPlay community SDK (KTPlay component, KTAccountManager, KTPlayLeaderboard,
// KTUser, KTError). The service is not available here: login and score reports answer, on a later
// frame, through the delegate the script passes, with the failure event and a KTError saying so.
// The string handed to the delegate is the parameter text that the *CallbackParams classes read.
using System;
using System.Text.Json;
using UnityEngine;

public class KTPlay : MonoBehaviour { }

public class KTError
{
    public long code;
    public string description;
}

public class KTUser
{
    public string nickname;
}

internal static class KTService
{
    internal const long NotAvailableCode = -1;
    internal const string NotAvailable = "KTPlay is not available";

    /// <summary>Answers the failure through the delegate on a later frame, unless its owner is gone.</summary>
    internal static void AnswerNotAvailable(string call, MonoBehaviour owner, Action<string> callback)
    {
        Debug.Log("KTPlay: " + call + " -> " + NotAvailable);
        string param = JsonSerializer.Serialize(new { success = false, code = NotAvailableCode, description = NotAvailable });
        if (callback != null) SdkMainThread.Post(() => { if (owner != null) callback(param); });
    }

    internal static void Read(string param, out bool success, out KTError error, out string nickname)
    {
        using (JsonDocument doc = JsonDocument.Parse(param))
        {
            JsonElement root = doc.RootElement;
            success = root.TryGetProperty("success", out JsonElement s) && s.GetBoolean();
            error = success ? null : new KTError
            {
                code = root.TryGetProperty("code", out JsonElement c) ? c.GetInt64() : 0,
                description = root.TryGetProperty("description", out JsonElement d) ? d.GetString() : "",
            };
            nickname = root.TryGetProperty("nickname", out JsonElement n) ? n.GetString() : "";
        }
    }
}

public static class KTAccountManager
{
    public static void loginWithGameUser(string gameUserId, MonoBehaviour obj, Action<string> callback)
        => KTService.AnswerNotAvailable("loginWithGameUser " + gameUserId, obj, callback);

    public static void logout() => Debug.Log("KTPlay: logout");

    public class KTAccountManagerCallbackParams
    {
        public enum KTAccountManagerEvent { KTAccountManagerEventLoginSuccess, KTAccountManagerEventFailure }

        public KTAccountManagerEvent accountManagerEventResult;
        public KTUser oneUser;
        public KTError playError;

        public KTAccountManagerCallbackParams(string param)
        {
            KTService.Read(param, out bool success, out playError, out string nickname);
            accountManagerEventResult = success ? KTAccountManagerEvent.KTAccountManagerEventLoginSuccess : KTAccountManagerEvent.KTAccountManagerEventFailure;
            if (success) oneUser = new KTUser { nickname = nickname };
        }
    }
}

public static class KTPlayLeaderboard
{
    public static void ReportScore(long score, string leaderboardId, string scoreTag, MonoBehaviour obj, Action<string> callback)
        => KTService.AnswerNotAvailable("ReportScore " + leaderboardId + " " + score, obj, callback);

    public class KTLeaderboardCallbackParams
    {
        public enum KTLeaderboardEvent { KTLeaderboardEventReportScoreSuccess, KTLeaderboardEventFailure }

        public KTLeaderboardEvent leaderboardEventResult;
        public KTError playError;

        public KTLeaderboardCallbackParams(string param)
        {
            KTService.Read(param, out bool success, out playError, out string nickname);
            leaderboardEventResult = success ? KTLeaderboardEvent.KTLeaderboardEventReportScoreSuccess : KTLeaderboardEvent.KTLeaderboardEventFailure;
        }
    }
}
