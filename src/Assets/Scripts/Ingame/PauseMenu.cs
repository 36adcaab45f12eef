/*
 * Runs the in-game pause menu: pausing and unpausing, deciding which support buttons are usable,
 * and spending command points on paratroopers, supply drops, air strikes and intel. Handles to the
 * Paratroopers and Airsupport components are fetched from the Features-tagged object once a
 * Settings-tagged object exists. The purchase methods report to the LevelEndCheck component that
 * ShowPauseMenu looks up, so they expect the menu to have been shown first.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{	
    private bool isPauseMenuShowing = false;
    public bool paratroopersUsable = false;
    public bool medievacUsable = false;
    public bool airsupportUsable = false;
    private Paratroopers paraHandle;
    private Airsupport airsHandle;
    private LevelEndCheck levelEndCheck;
	private GameObject settings;
	private bool isStarted=false;
	
    public AudioClip planeFlybyAudio;
    public float planeFlybyVolume = 1;

    void Start()
    {
        // Setup waits for a Settings-tagged object; if none exists yet, the first Update tries
        // again.
        settings = GameObject.FindGameObjectWithTag("Settings");
        if (settings != null)
            StartThis();
    }

    void Update()
    {
        // isStarted flips on the first Update whether or not setup succeeded, so the retry happens
        // exactly once.
        if (!isStarted)
        {
            isStarted = true;
            settings = GameObject.FindGameObjectWithTag("Settings");
            if (settings != null)
                StartThis();
        }
    }
    
    void StartThis()
    {
    	FetchHandles();
    }

    void FetchHandles()
    {
        GameObject modules = GameObject.FindGameObjectWithTag("Features");
        if (modules != null)
        {
            paraHandle = modules.GetComponent<Paratroopers>();
            airsHandle = modules.GetComponent<Airsupport>();
        }
    }

    public void CheckActivatedButtons()
    {
        // Paratroopers are usable only while the level runs and the soldier count is strictly
        // between 0 and the maximum: with a maximum of 4, counts 1 to 3 enable the button, while 0
        // or 4 disable it.
        if (LevelStatics.isLevelGameOn && paraHandle.GetSoldierCount() > 0 && paraHandle.GetSoldierCount() < paraHandle.GetMaxSoldierCount())
        {
            paratroopersUsable = true;
        }
        else
        {
            paratroopersUsable = false;
        }

        if (LevelStatics.isLevelGameOn && airsHandle.IsAirsupportAvailable())
        {
            airsupportUsable = true;
        }
        else
        {
            airsupportUsable = false;
        }
    }

    public void ShowPauseMenu()
    {
		// fail safe
		if(isStarted)
		{
	        // Only reached after the first Update has set isStarted; earlier calls do nothing.
	        PauseGame.Pause();
	        CheckActivatedButtons();
	        // The LevelEnd lookup is cached here on first show and reused by the Buy methods.
	        if(levelEndCheck==null)
	        {
	        	levelEndCheck =	(GameObject.FindGameObjectWithTag("LevelEnd")).GetComponent<LevelEndCheck>();	
	        }	
	        levelEndCheck.AddMenuUseToFlurry("PAUSE_MENU_USED_COUNT");
	        isPauseMenuShowing = true;
		}
    }

    public void HidePauseMenu()
    {
        isPauseMenuShowing = false;
        PauseGame.Unpause();
        // After unpausing, SoldierMove on the Features object is told through DoNotTakeNextTouch
        // to skip its next touch.
        GameObject.FindGameObjectWithTag("Features").GetComponent<SoldierMove>().DoNotTakeNextTouch();
    }

    public bool IsMenuShowing()
    {
        return isPauseMenuShowing;
    }

    public void PlayPlaneFlyby()
    {
		if (GameSettings.audioEffectVolume > 0)
		{
			// Volume is the clip's own volume times the effect setting, e.g. 1 × 0.5 = 0.5; with
			// the effect setting at 0 nothing plays.
			AudioSource.PlayClipAtPoint(planeFlybyAudio, Vector3.zero, planeFlybyVolume * GameSettings.audioEffectVolume);
		}
    }

    public void BuyParatrooper()
    {
        // A purchase needs a Soldier-tagged object in the scene; the drop and the flyby sound
        // follow only if buyItem succeeds.
        GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
        if (soldier != null)
        {
            if (UseCommandPoints.buyItem(ItemBase.ItemName.Paratrooper, true))
            {
                paraHandle.CallParatrooper(1);
                PlayPlaneFlyby();
                levelEndCheck.AddInGameBoughtToFlurry("PARATROOPER");
            }
        }
    }

    public void BuyMedipack()
    {
        GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
        if (soldier != null)
        {
            if (UseCommandPoints.buyItem(ItemBase.ItemName.Medipack, true))
            {
                airsHandle.CallMedpackDrop(false, Vector3.zero, 0);
                PlayPlaneFlyby();
                levelEndCheck.AddInGameBoughtToFlurry("MEDIPACK");
            }
        }
    }

    public void BuyIntelpack()
    {
        // Unlike the other purchases, intel does not require a soldier in the scene and plays no
        // flyby.
        if (UseCommandPoints.buyItem(ItemBase.ItemName.Intelpack, true))
        {
            GameObject.FindGameObjectWithTag("Features").transform.GetComponent<Map>().SetShowAllEnemies();
            levelEndCheck.AddInGameBoughtToFlurry("INTELPACK");
        }
    }

    public void BuyGrenades()
    {
        GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
        if (soldier != null)
        {            
            if (UseCommandPoints.buyItem(ItemBase.ItemName.Grenade, true))
            {
                airsHandle.CallGranadeDrop(false, Vector3.zero, 0);
                PlayPlaneFlyby();
                levelEndCheck.AddInGameBoughtToFlurry("GRENADE");
            }
        }
    }

    public void BuyBazooka()
    {
        GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
        if (soldier != null)
        {            
            if (UseCommandPoints.buyItem(ItemBase.ItemName.Bazooka, true))
            {
                airsHandle.CallBazookaDrop(false, Vector3.zero, 0);
                PlayPlaneFlyby();
                levelEndCheck.AddInGameBoughtToFlurry("BAZOOKA");
            }
        }
    }

    public void BuyAirStrike()
    {
        GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
        if (soldier != null)
        {
            if (UseCommandPoints.buyItem(ItemBase.ItemName.AirStrike, true))
            {
                airsHandle.CallAirStrikeDrop(false, Vector3.zero, 0);
                PlayPlaneFlyby();
                levelEndCheck.AddInGameBoughtToFlurry("AIR_STRIKE");
            }
        }
    }

    public void AbandonMission()
    {
        PauseGame.Unpause();
        Application.LoadLevel("Debrief");
    }
}
