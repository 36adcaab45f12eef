using UnityEngine;

/// <summary>
/// RankPool. Pulls ranks from text file.
/// </summary>
public static class RankPool 
{
	static string[] ranks;

	public static void init() {
		ranks = TextManager.GetText("SOLDIER_RANKS").Split(' ');
	}

	public static string getRank(int index) {
		// The index is not wrapped, so it must be below the number of ranks.
		return ranks[index];
	}
}
