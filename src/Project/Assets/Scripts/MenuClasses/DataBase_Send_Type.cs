public enum DataBase_Send_Type
{
	DATABASETYPE_Send_GiftRank_Day = (int)DataBaseType.DATABASETYPE_Send_GiftRank_Day
}
