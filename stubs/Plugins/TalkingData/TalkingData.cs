// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAItem,
// TDGAVirtualCurrency): nothing is sent anywhere; each call is recorded in TalkingDataGA.Calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
	public static readonly List<string> Calls = new List<string>();

	internal static void Record(string call) { Calls.Add(call); }

	public static void OnStart(string appId, string channelId) { Record("OnStart(" + appId + ", " + channelId + ")"); }
	public static void OnEnd() { Record("OnEnd()"); }
	public static void OnKill() { Record("OnKill()"); }
	public static string GetDeviceId() { return SystemInfo.deviceUniqueIdentifier; }

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		Record("OnEvent(" + actionId + (parameters == null ? "" : ", " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))) + ")");
	}
}

public class TDGAAccount
{
	string accountId;

	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Record("TDGAAccount.SetAccount(" + accountId + ")");
		return new TDGAAccount { accountId = accountId };
	}

	public void SetLevel(int level) { TalkingDataGA.Record("TDGAAccount.SetLevel(" + accountId + ", " + level + ")"); }
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { TalkingDataGA.Record("TDGAMission.OnBegin(" + missionId + ")"); }
	public static void OnCompleted(string missionId) { TalkingDataGA.Record("TDGAMission.OnCompleted(" + missionId + ")"); }
	public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("TDGAMission.OnFailed(" + missionId + ", " + cause + ")"); }
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int number, double price) { TalkingDataGA.Record("TDGAItem.OnPurchase(" + item + ", " + number + ", " + price + ")"); }
}

public static class TDGAVirtualCurrency
{
	public static void OnReward(double amount, string reason) { TalkingDataGA.Record("TDGAVirtualCurrency.OnReward(" + amount + ", " + reason + ")"); }
}
