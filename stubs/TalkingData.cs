// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAItem,
// TDGAMission, TDGAVirtualCurrency): nothing is sent anywhere; every call writes one line to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unlike the TalkingData SDK, nothing reaches its service: each call only writes one
/// "TalkingData:" line to the Unity log. GetDeviceId returns the fixed text local-device rather
/// than an identifier for the device.
/// </summary>
public static class TalkingDataGA
{
    internal static void Write(string line) => Debug.Log("TalkingData: " + line);

    public static void OnStart(string appId, string channelId) => Write("OnStart " + appId + " " + channelId);
    public static void OnEnd() => Write("OnEnd");
    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
        => Write("OnEvent " + actionId + " {" + string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(kv => kv.Key + "=" + kv.Value)) + "}");
    public static string GetDeviceId()
    {
        Write("GetDeviceId -> local-device");
        return "local-device";
    }
}

public static class TDGAAccount
{
    public static void SetAccount(string accountId) => TalkingDataGA.Write("SetAccount " + accountId);
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
        => TalkingDataGA.Write("Item.OnPurchase " + item + " x" + itemNumber + " " + priceInVirtualCurrency);
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) => TalkingDataGA.Write("Mission.OnBegin " + missionId);
    public static void OnCompleted(string missionId) => TalkingDataGA.Write("Mission.OnCompleted " + missionId);
    public static void OnFailed(string missionId, string cause) => TalkingDataGA.Write("Mission.OnFailed " + missionId + " " + cause);
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
        => TalkingDataGA.Write("VirtualCurrency.OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    public static void OnReward(double virtualCurrencyAmount, string reason)
        => TalkingDataGA.Write("VirtualCurrency.OnReward " + virtualCurrencyAmount + " " + reason);
}
