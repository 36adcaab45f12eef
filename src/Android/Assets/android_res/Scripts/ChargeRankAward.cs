public static class ChargeRankAward
{
	public static int[] getServerRank = new int[3];
}
