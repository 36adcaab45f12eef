using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class BonusLevelManager : MonoBehaviour
{
	public static bool isShowActivity = false;
	public static BonusLevelData bonusLevelData; //存储外部数据的结构体
	public static int AddMaxUpper = 2; //购买月卡赠送的次数
	public MapLevelSelect activityLevel;
	private Transform myTransform;

	private static int AddMaxUpperTemp;

	public GameObject BonusLevelProp; //赏金解锁prop

	void Start()
	{
		activityLevel = transform.GetComponent<MapLevelSelect>();
		myTransform = transform;
		AndroidToU3DUIMsgCtrl.OnRecivedata += BonusDataRecivedata;
		MM.sendMessage(MM.MSG_ID_GetBonusModeData, string.Empty);
 	}

	void BonusDataRecivedata(string data, int type)
	{
		if (type != MM.MSG_ID_GetBonusModeData) return;
		AndroidToU3DUIMsgCtrl.OnRecivedata -= BonusDataRecivedata;
		SetBonusLevelData(data);
	}
	
	void Update()
	{
	
	}
	
	public void ShowBonusLevelProp()
	{
		if (BonusLevelProp) 
		{
			Instantiate(BonusLevelProp,new Vector3(0,0,20),Quaternion.identity);
		}
		else{
			Debug.LogError("未找到赏金解锁弹框！！！！？？？");
		}
	}



	public static bool SetBonusLevelData(string data)
	{
		bonusLevelData.isInit = false;
		AddMaxUpperTemp = 0;
		if(PlayerPrefs.HasKey("VipEndDate"))
		{
			TimeSpan ts = new System.DateTime(MenuProperties.VipEndDate) - System.DateTime.Now;
			int dayValue = ts.Days;
			if(dayValue >= 0)
				AddMaxUpperTemp = AddMaxUpper;
		}

		try
		{
			string[] sArray = data.Split('|');
			BonusLevelData newData;
			newData.isInit = true;
			newData.Currentlevel = int.Parse(sArray[0]);
			newData.RemainNum = int.Parse(sArray[1]) + AddMaxUpperTemp;
			newData.MaxNum = int.Parse(sArray[2]) + AddMaxUpperTemp;
			newData.Difficulty = int.Parse(sArray[3]);
			newData.UnlockCondition = int.Parse(sArray[4]);
			newData.Output1Type = int.Parse(sArray[5]);
			newData.Output1Amount = int.Parse(sArray[6]);
			newData.Output2Type = int.Parse(sArray[7]);
			newData.Output2Amount = int.Parse(sArray[8]);
			newData.Experience = int.Parse(sArray[9]);
			newData.depictShow = sArray[10];
			newData.Param = sArray[11];
			newData.ResetNeed = int.Parse(sArray[12]);
			
			bonusLevelData = newData;
			
			return true;
		}
		catch (Exception e)
		{
			Debug.Log("newLevel:" + e);
			bonusLevelData.isInit = false;
		}

		return false;
	}

	[System.Serializable]
	public struct BonusLevelData
	{
		public bool isInit;
		public int Currentlevel;
		public int RemainNum;
		public int MaxNum;
		public int Difficulty;
		public int UnlockCondition;
		public int Output1Type;
		public int Output1Amount;
		public int Output2Type;
		public int Output2Amount;
		public int Experience;
		public string depictShow; //文本描述
		public string Param;
		public int ResetNeed;
	}
}
