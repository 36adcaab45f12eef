using System;
using System.Collections.Generic;

[Serializable]
public class SpecialData
{
	public static SpecialData instance;

	public Dictionary<PlayerPurchasedStuff.ItemType, SpecialistBuy.SpecialistData> spDic = new Dictionary<PlayerPurchasedStuff.ItemType, SpecialistBuy.SpecialistData>();
	public SpecialistBuy.SpecialGrooveData[] spGroove = new SpecialistBuy.SpecialGrooveData[3];
	public bool isMachineBuy;
	public bool isFlamerBuy;
	public bool isMachineTrial;
	public bool isFlamerTrial;

	public SpecialData()
	{
		// the rental prices SpecialistBuy.AnalyzeStr uses when the server sends none
		AddSpecialist(PlayerPurchasedStuff.ItemType.grenadier, 8, 10, 30, 20);
		AddSpecialist(PlayerPurchasedStuff.ItemType.airborne, 8, 10, 30, 30);
		AddSpecialist(PlayerPurchasedStuff.ItemType.medic, 10, 15, 50, 30);
		AddSpecialist(PlayerPurchasedStuff.ItemType.machineGunner, 10, 15, 50, 50);
		AddSpecialist(PlayerPurchasedStuff.ItemType.flamer, 15, 20, 50, 80);
		AddSpecialist(PlayerPurchasedStuff.ItemType.deltaForce, 20, 30, 70, 100);
		AddSpecialist(PlayerPurchasedStuff.ItemType.gatlingGunner, 30, 40, 150, 120);
		for (int i = 0; i < spGroove.Length; i++)
		{
			spGroove[i] = new SpecialistBuy.SpecialGrooveData(false, PlayerPurchasedStuff.ItemType.empty);
		}
	}

	private void AddSpecialist(PlayerPurchasedStuff.ItemType type, int oneDay, int sevenDay, int thirtyDay, int forever)
	{
		spDic.Add(type, new SpecialistBuy.SpecialistData(oneDay, sevenDay, thirtyDay, forever, false, DateTime.MinValue, DateTime.MinValue, false, false));
	}

	public static SpecialData GetInstance()
	{
		if (instance == null)
		{
			instance = new SpecialData();
		}
		return instance;
	}

	public void BuySpecialDays(PlayerPurchasedStuff.ItemType type, int days)
	{
		SpecialistBuy.SpecialistData data = spDic[type];
		if (!data.isBuy)
		{
			data.employTime = MM.getSystemDate() != Convert.ToDateTime("1970-1-1") ? MM.getSystemDate() : DateTime.Today;
			data.abortTime = data.employTime.AddDays(days);
		}
		else
		{
			data.abortTime = data.abortTime.AddDays(days);
		}
		data.isBuy = true;
		PlayerPurchasedStuff.AddItem(type, 10000);
		LocalDataManager.saveData<SpecialData>(this);
	}

	public void BuySpecialForever(PlayerPurchasedStuff.ItemType type)
	{
		spDic[type].isForver = true;
		if (type == PlayerPurchasedStuff.ItemType.machineGunner)
		{
			isMachineBuy = true;
		}
		if (type == PlayerPurchasedStuff.ItemType.flamer)
		{
			isFlamerBuy = true;
		}
		BuySpecialDays(type, 9999);
	}

	public bool IfBuySpecial(PlayerPurchasedStuff.ItemType type)
	{
		return spDic[type].isBuy;
	}

	public void SetSpecial(PlayerPurchasedStuff.ItemType type, int groove)
	{
		spGroove[groove].type = type;
	}

	public PlayerPurchasedStuff.ItemType GetEquipSpecialist()
	{
		for (int i = 0; i < spGroove.Length; i++)
		{
			if (spGroove[i].type != PlayerPurchasedStuff.ItemType.empty && spDic[spGroove[i].type].isUse)
			{
				return spGroove[i].type;
			}
		}
		return PlayerPurchasedStuff.ItemType.empty;
	}
}
