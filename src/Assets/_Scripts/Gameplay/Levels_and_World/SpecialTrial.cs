/*
 * Shows an in-level offer to try one specialist soldier, either a flamethrower or a machine
 * gunner, and handles the player's accept or decline. Awake finds the two offer panels and uses
 * the saved trial flags in SpecialData to pick which one is visible. Accepting spawns the chosen
 * prefab where the object tagged Soldier stands, marks that trial used, saves it, lets the level
 * continue and retargets enemies. Declining makes the level fail. Both paths report the result to
 * analytics and destroy this offer object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialTrial : MonoBehaviour {

	private GameObject flamerBG;
	private GameObject machineBG;

	private LevelEndCheck levelCheck;

	void Awake () 
	{
		flamerBG = transform.Find("flamerBG").gameObject;
		machineBG = transform.Find("machineBG").gameObject;

		// machineBG starts hidden, so ShowSpecial only switches panels in the cases it handles;
		// when both trials are used it leaves the panels as they are.
		machineBG.SetActive(false);
		
		ShowSpecial();

		// levelCheck stays null when no object is tagged LevelEnd, and both TrialSpecial and Close
		// call into it, so such an object must exist for them.
		if(GameObject.FindGameObjectWithTag("LevelEnd") != null){
			levelCheck = GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>();
		}
		
	}
	
	/*   
	 * 指定显示试用界面
	 *  */
	private void ShowSpecial(){
		// Neither trial used: the parity of buySpeical picks the panel, e.g. 4 shows the flamer
		// and 3 the machine gunner. Only the machine trial used: flamer. Only the flamer trial
		// used: machine gunner. Both used: no branch changes the panels.
		if(!SpecialData.GetInstance().isFlamerTrial){
			if(!SpecialData.GetInstance().isMachineTrial){
				if(AndroidToU3DUIMsgCtrl.buySpeical % 2 == 0){
					flamerBG.SetActive(true);
					machineBG.SetActive(false);
				}else{
					flamerBG.SetActive(false);
					machineBG.SetActive(true);
				}
			}else{
				flamerBG.SetActive(true);
				machineBG.SetActive(false);
			}
		}else{
			if(!SpecialData.GetInstance().isMachineTrial){
				flamerBG.SetActive(false);
				machineBG.SetActive(true);
			}
		}
	}
	
	private void TrialSpecial(){
		// Whichever panel is visible decides the soldier; any state other than flamerBG active
		// falls through to the machine gunner.
		if(flamerBG.active){
			levelCheck.doContinue(false);
			TrialFlamer();
		}else{
			levelCheck.doContinue(false);
			TrialMachine();
		}
	}
	
	private void Close(){
		
		// Declining ends the level as a failure. The analytics name follows the visible panel, and
		// nothing is reported if neither panel is active.
		levelCheck.doGameFail();
		
		if(flamerBG.active)
			StatisticsInfo(false,"flamer");
		else if(machineBG.active)
			StatisticsInfo(false,"machine_gunner");
		Destroy(gameObject);
	}
	
	//试用机枪手
	void TrialMachine(){
		//机枪发生的位置为场景中精英部队所在的位置
		Transform target = GameObject.FindGameObjectWithTag("Soldier").transform;
		
		// The prefab is placed at the Soldier-tagged object's position and then given that
		// object's rotation, specialist data, star settings and upgrades through
		// SpawnSoldiersToStart.
		GameObject trialSoldier = Instantiate(Resources.Load("SoldierPrefabs/Specialist_MachineGunner"), target.position, Quaternion.identity) as GameObject;
        SpawnSoldiersToStart.SetSpecialistSoldierData(trialSoldier.transform, 0, target.position, target.rotation);
        SpawnSoldiersToStart.SetStarsRelatedSettingsToSoldier(trialSoldier.transform, "machine_gunner");
		SpawnSoldiersToStart.SetUpgradesToSoldier(trialSoldier.transform);
		// Setting the flag and saving at once means ShowSpecial will not offer the machine gunner
		// trial again.
		SpecialData.GetInstance().isMachineTrial = true;
        LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance(), null);
        // TrialType 1 marks a machine gunner trial; TrialFlamer uses 2.
        MenuProperties.TrialType = 1;
		// Unity defers Destroy to the end of the frame, so the retarget and statistics calls below
		// still run.
		Destroy(gameObject);
		//将敌人目标设为新出生的士兵
		SpawnSoldiersToStart.EmemyResetTarget();
        StatisticsInfo(true,"machine_gunner");
	}
	
	//试用火焰兵
	private void TrialFlamer(){
		//火焰兵发生的位置为场景中精英部队所在的位置
		Transform target = GameObject.FindGameObjectWithTag("Soldier").transform;
		
		GameObject trialSoldier = Instantiate(Resources.Load("SoldierPrefabs/Specialist_Flamethrower"), target.position, Quaternion.identity) as GameObject;
        SpawnSoldiersToStart.SetSpecialistSoldierData(trialSoldier.transform, 0, target.position, target.rotation);
        SpawnSoldiersToStart.SetStarsRelatedSettingsToSoldier(trialSoldier.transform, "flamer");
		SpawnSoldiersToStart.SetUpgradesToSoldier(trialSoldier.transform);
		SpecialData.GetInstance().isFlamerTrial = true;
        LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance(), null);
        MenuProperties.TrialType = 2;
        Destroy(gameObject);
		//将敌人目标设为新出生的士兵
		SpawnSoldiersToStart.EmemyResetTarget();
        StatisticsInfo(true,"flamer");
	}
	
	//给试用情况进行统计
	//bTrial:是否是成功试用
	//soldier:试用的兵种
	private void StatisticsInfo(bool bTrial,string soldier)
	{
		//试驾关卡数统计
		string level = "" + (MenuProperties.nextLevel*10 + LevelStatics.GetLevelStars());
		// The level key packs the next level and its stars: nextLevel 3 with 2 stars gives "32".
		if(bTrial){
			Statistics.sendSuc(Statistics.Event_MainID_BtnClick,soldier,level);
		}
		else{
			Statistics.sendFail(Statistics.Event_MainID_BtnClick,soldier,level);
		}
		//talkingdata统计
		if(MM.useTalkingdata()){
			// TalkingData receives the same level key under the localized mission label, with the
			// event name ending in _Suc or _Fail.
			Dictionary<string,object> dict = new Dictionary<string, object>();
			dict.Add(TextManager.GetText("STATISTICS_MISSION"),level);
			if(bTrial){
				TalkingDataGA.OnEvent("试用雇佣兵" + soldier + "_Suc", dict);
			}
			else{
				TalkingDataGA.OnEvent("试用雇佣兵" + soldier + "_Fail", dict); 
			}
		}
	}
}
