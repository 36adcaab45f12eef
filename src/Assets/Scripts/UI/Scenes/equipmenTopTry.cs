using UnityEngine;

public class equipmenTopTry : MonoBehaviour {
	public const string isArmortryed = "isArmortryed";
	private static string backupArmorCurrentLevel = "backupArmorCurrentLevel";
	private static string isTry = "isTry";
	private  void Awake() {
		
	}
	public static void  saveArmortryed (){
		PlayerPrefs.SetInt(isArmortryed,1);
	}
	public static bool GetArmoristryed()
	{
		if(PlayerPrefs.GetInt(isArmortryed) == 1)
		{
			return true;
		}
		return false;
	}
	
	public void SetArmorTopLevel()
	{
		int level =PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor); 
		
		if(level != 5)
		{
			PlayerPrefs.SetInt(backupArmorCurrentLevel,PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
		}
		
		PlayerPrefs.SetInt(isTry,1);
		PlayerUpgrades.IncreaseLevelTop(PlayerUpgrades.Type.Armor);
		PlayerUpgrades.UpdateValues();
	}
	
	public static void ResetArmorCurrLevel()
	{
		if(PlayerPrefs.GetInt(isTry,0) == 1)
		{
			PlayerUpgrades.SetLevel(PlayerUpgrades.Type.Armor,PlayerPrefs.GetInt(backupArmorCurrentLevel));
			PlayerUpgrades.UpdateValues();
			SaveSystem.Save();
			PlayerPrefs.SetInt(isTry,0);
		}
	}
	
	
	public void Exitbutton()
	{
		ResetArmorCurrLevel();
		Destroy(gameObject);
	
		GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>().doGameFail();
	}
	
	
	public void Okbutton()
	{
		Debug.Log("设置防弹衣到最高级别");
		SetArmorTopLevel();
		Destroy(gameObject);
		
		GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>().doContinue(true);
	}
}
