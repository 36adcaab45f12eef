using UnityEngine;
using System.Collections.Generic;

// The lucky guess panel (Resources "LuckyGuess"): each card hides a random reward; the player turns one card,
// all cards show what they hid, the player gets the turned card's reward and the cards are dealt again.
public class GuessManager : MonoBehaviour
{
	// Name: "cp", "medal", "grenade", "bazooka" or "airstrike" with the amount ("cp500"), or a uniform with a popup icon ("uniform17");
	// showObj: the icon texture, or the soldier model for a uniform
	public GuessItem[] guessItems;
	public int FreeClickGuessCount;
	public int HaveSingleGuessID = -1;
	public bool disableClose = false;

	private GuessCard[] cards;
	private Dictionary<int, GuessItem> cardRewards = new Dictionary<int, GuessItem>();

	void Start()
	{
		cards = GetComponentsInChildren<GuessCard>();
		FreeClickGuessCount = PlayerPrefs.GetInt("FreeClickGuessCount", 0);
		GenerateRandomRewards();
	}

	public void GenerateRandomRewards()
	{
		HaveSingleGuessID = -1;
		cardRewards.Clear();
		foreach (GuessCard card in cards)
		{
			card.ResetState();
			cardRewards[card.id] = RandomItem();
		}
	}

	GuessItem RandomItem()
	{
		float total = 0;
		foreach (GuessItem item in guessItems) total += item.Probability;
		float value = Random.value * total;
		foreach (GuessItem item in guessItems)
		{
			value -= item.Probability;
			if (value <= 0) return item;
		}
		return guessItems[guessItems.Length - 1];
	}

	public void ClickGuess(int id)
	{
		if (FreeClickGuessCount > 0)
		{
			FreeClickGuessCount--;
			PlayerPrefs.SetInt("FreeClickGuessCount", FreeClickGuessCount);
		}
		HaveSingleGuessID = id;
		foreach (GuessCard card in cards)
		{
			card.ShowRewards(cardRewards[card.id]);
		}
	}

	static string Kind(GuessItem item)
	{
		return item.Name.TrimEnd("0123456789".ToCharArray());
	}

	static int Amount(GuessItem item)
	{
		return int.Parse(item.Name.Substring(Kind(item).Length));
	}

	public void GetRewards(GuessItem item)
	{
		int amount = Amount(item);
		switch (Kind(item))
		{
		case "cp":
			CommandPoints.AddCommandPoints(amount);
			CommandPoints.AddPermanentCommandPoints(amount);
			break;
		case "medal":
			DogTags.AddDogTags(amount);
			DogTags.AddPermanentDogTags(amount);
			break;
		case "grenade":
			PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, amount);
			break;
		case "bazooka":
			PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, amount);
			break;
		case "airstrike":
			PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, amount);
			break;
		case "uniform":
			UniformsScript.GetSpecifiedUniforms((Uniforms.UniformTypes)(amount - 1));
			break;
		}
		SaveSystem.Save();
	}

	// the reward's text and popup icon; inList ends the text for joining it to others
	public string GetRewardsInfo(GuessItem item, bool inList, ref PopupManager.PopImage popImage)
	{
		int amount = Amount(item);
		string info;
		switch (Kind(item))
		{
		case "cp":
			popImage = PopupManager.PopImage.CpIcon;
			info = "金币 X" + amount;
			break;
		case "medal":
			popImage = PopupManager.PopImage.MedalIcon;
			info = "奖牌 X" + amount;
			break;
		case "grenade":
			popImage = PopupManager.PopImage.GrenadeIcon;
			info = "手榴弹 X" + amount;
			break;
		case "bazooka":
			popImage = PopupManager.PopImage.BazookaIcon;
			info = "火箭筒 X" + amount;
			break;
		case "airstrike":
			popImage = PopupManager.PopImage.AirstrikeIcon;
			info = "空中支援 X" + amount;
			break;
		default:
			popImage = (PopupManager.PopImage)System.Enum.Parse(typeof(PopupManager.PopImage), "Uniform" + amount.ToString("00"));
			info = TextManager.GetText("UNIFORM_NAME_" + amount);
			break;
		}
		return inList ? info + "、" : info;
	}

	void Close()
	{
		if (!disableClose) Destroy(gameObject);
	}
}
