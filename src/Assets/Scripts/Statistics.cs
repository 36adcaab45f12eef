/*
 * Holds analytics event ID strings and forwards events to MM.onEvent with a success or failure
 * code. An event is either sent at once through sendSuc or sendFail with explicit IDs, or staged
 * with setMessage and sent later by the parameterless overloads. Those overloads fire only when a
 * main ID is staged, and then clear the stage. An exception from the event call is logged, not
 * rethrown.
 */
using UnityEngine;
using System;



public static class Statistics
{

	public static bool isInited = false;
	/// <summary>
	/// Marks that no event is staged; the parameterless send methods compare the staged main ID
	/// with it. Unlike the IDs below it is not readonly, so reassigning it changes what counts as
	/// staged.
	/// </summary>
	public static  string Event_Null = "";
	/// <summary>
	/// Main IDs go in the first argument of the send methods; the SubID constants further down go
	/// in the second.
	/// </summary>
	public readonly static string Event_MainID_Pay = "Event_Pay";
	public readonly static string Event_MainID_PayCancel = "Event_PayCancel"; 
	
	public readonly static string Event_MainID_AutoPay = "Event_AutoPay";
	public readonly static string Event_MainID_AutoPayCancel = "Event_AutoPayCancel"; 
	
	public readonly static string Event_MainID_Buy = "Event_Buy";
	public readonly static string Event_MainID_UseItem = "Event_useItem";
	public readonly static string Event_MainID_Relive = "Event_Relive";
	public readonly static string Event_MainID_ReliveGiveUp = "Event_ReliveGiveUp";
	public readonly static string Event_MainID_LoginCount = "Event_LoginCount";
	public readonly static string Event_MainID_LoginTime = "Event_LoginTime";
	public readonly static string Event_MainID_LevelUnlock = "Event_LevelUnlock";
	public readonly static string Event_MainID_GameTimeMission = "Event_GamePlayMission";
	public readonly static string Event_MainID_GameTimeZombie = "Event_GamePlayZombie";
	public readonly static string Event_MainID_BtnClick = "Event_BtnClick";
	
	public readonly static string Event_MainID_Guard = "Event_Guard";
	public readonly static string Event_MainID_FailType = "Event_FailType";
	public readonly static string Event_MainID_ZombieMatch_GetPrize = "Event_MainID_ZombieMatch_GetPrize";
	public readonly static string Event_MainID_AutoPayUp30= "Event_MainID_AutoPayUp30";
	public readonly static string Event_MainID_ReliveInMission= "Event_MainID_ReliveInMission";
	public readonly static string Event_MainID_Trial = "Event_MainID_Trial";
	
	public readonly static string Event_SubID_ZombieMatch_Weekly = "SubID_ZombieMatch_Weekly";
	public readonly static string Event_SubID_ZombieMatch_Daily = "SubID_ZombieMatch_Daily";
	public readonly static string Event_SubID_ZombieReplay = "SubID_ZombieReplay"; 
	public readonly static string Event_SubID_ZombieRestart = "SubID_ZombieRestart";  
	public readonly static string Event_SubID_ZombieGiveup = "SubID_ZombieGiveup"; 
	
	//实体猎场触发行为
	//商店
	public readonly static string Event_SubID_Shop_FirstTS = "SubID_Shop_FirstTS"; 
	public readonly static string Event_SubID_Shop_SecondTS = "SubID_Shop_SecondTS"; 
	public readonly static string Event_SubID_Shop_CP = "SubID_Shop_CP";
	public readonly static string Event_SubID_Shop_Medals = "SubID_Shop_Medals"; 
	public readonly static string Event_SubID_Shop_Pack = "SubID_Shop_Pack";
	//战场
	public readonly static string Event_SubID_Game_PauseBtn = "SubID_Game_PauseBtn";// 暂停
	public readonly static string Event_SubID_Game_MapBtn = "SubID_Game_PauseBtn";// 地图
	public readonly static string Event_SubID_Game_MedikitBtn = "SubID_Game_MedikitBtn";//医疗包
	public readonly static string Event_SubID_Game_ParatrooperBtn = "SubID_Game_ParatrooperBtn";//空降兵
	
	//保护人员模式
	public readonly static string Event_SubID_Guard_Move ="SubID_GuardMove";
	public readonly static string Event_SubID_Guard_MoveEnd ="SubID_GuardMoveEnd";
	public readonly static string Event_SubID_Guard_Shot ="SubID_GuardShot";
	public readonly static string Event_SubID_Guard_GetDown ="SubID_GuardGetDown";
	public readonly static string Event_SubID_Guard_BuyItem ="SubID_GuardBuyItem";
	public readonly static string Event_SubID_Guard_UseItem ="SubID_GuardUseItem";
	public readonly static string Event_SubID_Guard_Map ="SubID_GuardMap";
	public readonly static string Event_SubID_Guard_Complete = "SubID_GuardComplete";
	public readonly static string Event_SubID_Guard_Failed = "SubID_GuardFailed";

	//失败统计
	public readonly static string Event_SubID_Failed_Dead = "SubID_Fail_Dead";
	public readonly static string Event_SubID_Failed_RescueFail = "SubID_Fail_RescueFail";
	public readonly static string Event_SubID_Failed_TimeOver = "SubID_Fail_TimeOver";
	public readonly static string Event_SubID_Failed_GiveUP = "SubID_Fail_GiveUp";
	public readonly static string Event_SubID_Failed_DelayWithTarget = "SubID_Fail_DelayWithTarget";

	//体验贴纸
	public readonly static string Event_SubID_Trial_Machine = "SubID_MachineTrial";
	public readonly static string Event_SubID_Trial_Flamer = "SubID_FlamerTrial";
	public readonly static string Event_SubID_Trial_Armor = "SubID_ArmorTrial";
	
	
	
	/// <summary>
	/// Result codes passed as the fourth argument of sendMessage: sendSuc passes Success and
	/// sendFail passes Failed.
	/// </summary>
	public readonly static string Success = "0";
	
	public readonly static string Failed = "1";
	
	/// <summary>
	/// A single staged event shared by all callers; a later setMessage overwrites an earlier one
	/// that was not yet sent.
	/// </summary>
	private static string EventMainID = Event_Null;
	private static string EventSubID = Event_Null;
	private static string EventParam = "";

	/// <summary>
	/// The third argument to sendMessage is always empty here, and Param3 may be omitted.
	/// </summary>
	public static void sendSuc(string MainID,string SubID,string Param3 = "")
	{
		sendMessage(MainID,SubID,"",Success,Param3);
	}
	
	public static void sendFail(string MainID,string SubID,string Param3)
	{
		sendMessage(MainID,SubID,"",Failed,Param3);
	}
	
	/// <summary>
	/// Exceptions from MM.onEvent are caught and logged, so a failed report does not interrupt the
	/// caller.
	/// </summary>
	public static void sendMessage(string MainID,string SubID,string Param1,string Param2,string Param3)
	{
		try
		{
			MM.onEvent(MainID,SubID,Param1,Param2,Param3);
		}
		catch(Exception ex)
		{
			Debug.Log(ex.ToString());
		}
	}
	
	/// <summary>
	/// Only stores the values; nothing is sent until the parameterless sendSuc or sendFail runs.
	/// </summary>
	public static void setMessage(string MainID,string SubID,string Param3)
	{
		EventMainID = MainID;
		EventSubID = SubID;
		EventParam = Param3;
	}
	
	/// <summary>
	/// Sends the staged event as a success and clears it, so a second call sends nothing until
	/// setMessage stages another.
	/// </summary>
	public static void sendSuc()
	{
		if(EventMainID != Event_Null)
		{
			sendSuc(EventMainID, EventSubID, EventParam);
			// Resets all three staged values, including the parameter, to Event_Null.
			setMessage(Event_Null, Event_Null, Event_Null);
		}
	}
		
	/// <summary>
	/// Same as the parameterless sendSuc, but reports Failed.
	/// </summary>
	public static void sendFail()
	{
		if(EventMainID != Event_Null)
		{
			sendFail(EventMainID, EventSubID,EventParam);
			setMessage(Event_Null, Event_Null, Event_Null);
		}
	}
	
}
