using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class RedeemTests : GameTest
{
	// The options screen's redeem button opens the code dialog; the code typed goes to the device.
	static RedeemCode OpenAndSend(string code)
	{
		GameObject prefab = Make("RedeemPopup");
		prefab.SetActive(false);
		RedeemCode dialog = prefab.AddComponent<RedeemCode>();
		dialog.code = Billing.Text(prefab.transform, "Code");
		Runtime.RegisterAsset("Options/RedeemPopup", prefab);
		OptionsLogic options = Make("Options").AddComponent<OptionsLogic>();
		options.enabled = false;
		options.redeemPrefab = prefab.transform;
		Frames(1);
		options.RedeemButton();
		Frames(1);
		RedeemCode opened = GameObject.Find("RedeemPopup(Clone)").GetComponent<RedeemCode>();
		opened.code.Text = code;
		opened.ButtonActivate();
		return opened;
	}

	static string Answer(string presents)
	{
		GameObject.Find("MMSDK").SendMessage("onSendPresents", presents);
		Frames(2);
		return Object.FindObjectOfType<PopupController>().textToShow;
	}

	[Fact]
	public void ARedeemedCodeGrantsWhatTheServerAnswers()
	{
		Billing.Scene();
		int grenades = PlayerInventory.GetAmount(ItemBase.ItemName.Grenade);
		RedeemCode dialog = OpenAndSend("TT2GIFT");
		Assert.Contains("sendChangeCode(TT2GIFT)", Device.Calls);

		string text = Answer("0#100|1#5|2#3");
		GameObject.Find("MMSDK").SendMessage("closeChangeCodeDlg");
		Frames(1);
		Assert.Equal(100, CommandPoints.GetCommandPoints());
		Assert.Equal(5, DogTags.GetDogTags());
		Assert.Equal(grenades + 3, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
		Assert.Contains("100" + TextManager.GetText("COMMAND_POINTS"), text);
		Assert.False(dialog);
	}

	[Fact]
	public void AnUnknownCodeOrAMalformedEntryGrantsNothingForIt()
	{
		Billing.Scene();
		OpenAndSend("NOSUCHCODE");
		Assert.Equal(TextManager.GetText("GETPRESENT_TITLE") + "\n", Answer(""));
		Assert.Equal(0, CommandPoints.GetCommandPoints() + DogTags.GetDogTags());

		Answer("0#lots|1#5|3");
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		Assert.Equal(5, DogTags.GetDogTags());
	}
}
