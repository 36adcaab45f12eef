public enum DataBaseType
{
	DATABASETYPE_Get_DayRank = MM.MSG_ID_DailyRanking,
	DATABASETYPE_Get_SumRank = MM.MSG_ID_TotalRanking,
	DATABASETYPE_Get_TopRank = MM.MSG_ID_AllRankingData,
	DATABASETYPE_Get_AwardConditions = MM.MSG_ID_PlayerAyerRanking,
	DATABASETYPE_Get_AwardHaveGet = MM.MSG_ID_ZombieSubmitPoint,
	DATABASETYPE_Set_Name = MM.MSG_ID_ZombieUpdateName,
	DATABASETYPE_SetRoomDayRank = MM.MSG_ID_PlayerDailyRanking,
	DATABASETYPE_SetRoomSumRank = MM.MSG_ID_PlayerTotalRanking,
	DATABASETYPE_Send_GiftRank_Day = MM.MSG_ID_ZombieCheckAward
}
