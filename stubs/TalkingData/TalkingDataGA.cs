// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount,
// TDGAVirtualCurrency, TDGAMission, TDGAItem): every call is kept, as a line
// "Class.Method arg1 arg2 ...", in TalkingDataGA.Sent; nothing is sent anywhere.
using System.Collections.Generic;

/// <summary>
/// Each call only appends a line to TalkingDataGA.Sent, where the TalkingData SDK would report it
/// to its service; OnEvent("win", {lvl: 3}) keeps "TalkingDataGA.OnEvent win lvl=3", and null
/// parameters leave an empty last argument.
/// </summary>
public enum Gender { MALE = 1, FEMALE = 2 }

public static class TalkingDataGA
{
    public static readonly List<string> Sent = new List<string>();

    internal static void Keep(string method, params object[] args)
    {
        Sent.Add(method + (args.Length > 0 ? " " + string.Join(" ", args) : string.Empty));
    }

    public static void OnStart(string appId, string channelId) { Keep("TalkingDataGA.OnStart", appId, channelId); }

    public static void OnEnd() { Keep("TalkingDataGA.OnEnd"); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        List<string> pairs = new List<string>();
        if (parameters != null) foreach (KeyValuePair<string, object> p in parameters) pairs.Add(p.Key + "=" + p.Value);
        Keep("TalkingDataGA.OnEvent", actionId, string.Join(",", pairs));
    }
}

public class TDGAAccount
{
    public readonly string accountId;

    private TDGAAccount(string accountId) { this.accountId = accountId; }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Keep("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountName(string accountName) { TalkingDataGA.Keep("TDGAAccount.SetAccountName", accountId, accountName); }

    public void SetGender(Gender gender) { TalkingDataGA.Keep("TDGAAccount.SetGender", accountId, gender); }

    public void SetLevel(int level) { TalkingDataGA.Keep("TDGAAccount.SetLevel", accountId, level); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Keep("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId) { TalkingDataGA.Keep("TDGAVirtualCurrency.OnChargeSuccess", orderId); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Keep("TDGAMission.OnBegin", missionId); }

    public static void OnCompleted(string missionId) { TalkingDataGA.Keep("TDGAMission.OnCompleted", missionId); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TalkingDataGA.Keep("TDGAItem.OnPurchase", item, itemNumber, priceInVirtualCurrency);
    }
}
