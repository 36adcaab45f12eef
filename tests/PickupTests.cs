using UnityEngine;
using Xunit;

public class PickupTests : GameTest
{
	[Fact]
	public void WmdPickedUpBySoldierGivesCommandPointsAndIsCollected()
	{
		GameObject effect = Make("WmdEffect");
		GameObject wmd = Make("Wmd");
		wmd.AddComponent<BoxCollider>().isTrigger = true;
		WMD pickup = wmd.AddComponent<WMD>();
		pickup.wmdID = 7;
		pickup.effect = effect.transform;
		GameObject soldier = Make("Soldier", "Soldier");
		Collider soldierCollider = soldier.AddComponent<BoxCollider>();
		Frames(1);
		int before = CommandPoints.GetCommandPoints();

		wmd.SendMessage("OnTriggerEnter", soldierCollider);
		Frames(1);

		Assert.Equal(before + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.WMD), CommandPoints.GetCommandPoints());
		Assert.True(WMDs.IsCollectedWmd(7));
		Assert.False(wmd);
	}

	[Fact]
	public void WmdIgnoresAnythingButASoldier()
	{
		GameObject wmd = Make("Wmd");
		wmd.AddComponent<BoxCollider>();
		wmd.AddComponent<WMD>().wmdID = 3;
		Collider enemy = Make("Enemy", "Enemy").AddComponent<BoxCollider>();
		Frames(1);

		wmd.SendMessage("OnTriggerEnter", enemy);
		Frames(1);

		Assert.False(WMDs.IsCollectedWmd(3));
		Assert.True(wmd);
	}
}
