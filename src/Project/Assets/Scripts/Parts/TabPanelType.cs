public enum TabPanelType
{
	none,
	SignInTab,
	ActivityTab,
	ZombieRankPanel
}
