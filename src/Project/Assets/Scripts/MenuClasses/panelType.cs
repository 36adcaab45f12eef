public enum panelType
{
	DailyPanel,
	WeeklyPanel
}
