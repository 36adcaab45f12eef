// The shuffle bags draw every item once in random order before the bag refills.
using System.Collections.Generic;
using Xunit;

public class ShuffleBagTests : GameTest
{
	[Fact]
	public void EveryItemComesOnceBeforeTheBagRefills()
	{
		ShuffleBagInt bag = new ShuffleBagInt();
		bag.Add(1, 2);
		bag.Add(7, 3);
		for(int round = 0; round < 3; round++)
		{
			List<int> drawn = new List<int>();
			for(int i = 0; i < 5; i++) drawn.Add(bag.Next());
			drawn.Sort();
			Assert.Equal(new[] { 1, 1, 7, 7, 7 }, drawn);
		}
		Assert.Equal(0f, new ShuffleBag().Next());
	}
}
