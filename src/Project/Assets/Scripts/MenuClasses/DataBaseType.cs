public enum DataBaseType
{
	DATABASETYPE_Get_DayRank,
	DATABASETYPE_Get_SumRank,
	DATABASETYPE_Get_TopRank,
	DATABASETYPE_Get_AwardConditions,
	DATABASETYPE_Get_AwardHaveGet,
	DATABASETYPE_Set_Name,
	DATABASETYPE_SetRoomDayRank,
	DATABASETYPE_SetRoomSumRank,
	DATABASETYPE_Send_GiftRank_Day
}
