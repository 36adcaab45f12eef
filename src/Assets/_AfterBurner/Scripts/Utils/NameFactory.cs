using UnityEngine;

/// <summary>
/// NamePool. This class draws random names from our pool to use in the ranking screen.
/// </summary>
public static class NamePool
{
	static string[] names;
	static int counter = 0;

	public static void init() {
		// Counter starts at the recruited soldier count, so new draws follow the names already
		// used; the modulo wraps past the end.
		counter = SoldierStorage.GetRectruitedSoldierCount();
		names = TextManager.GetText("SOLDIER_NAMES").Split(' ');
	}

	public static string getName() {
		return names[counter++ % names.Length];
	}

	public static string getName(int index) {
		return names[index % names.Length];
	}

	public static int getCount() {
		return counter;
	}
}
