using UnityEngine;

// The in-game HUD (prefabs InGameButtonsNew, ZombieGameButtonsNew, BonusGameButtonsNew; tag "InGameButtons"):
// its buttons, the menus under it (HQ store, map, zombie pause) and which of them shows, the mission timer,
// the speed boost count, the map markers and the paratrooper quick buy.
[AddComponentMenu("Troopers/GUI/InGameButtonsNew")]
public class InGameButtonsNew : MonoBehaviour
{
	public enum InGameButtonState
	{
		ButtonsOnly,
		PauseMenu,
		ZombiePauseMenu,
		MapMenu,
		ShowNothing
	}
	
	public Transform[] buttons = new Transform[0];
	public Transform bazookaButton;
	public Transform mapButton;
	public Transform paratrooperQuickBuyButton;
	public SpriteText missionTimerText;
	public SpriteText speedBoostCountText;
	
	private readonly Vector3 hidePos = new Vector3(0f, -250f, 0f);
	private InGameButtonState currentState = InGameButtonState.ButtonsOnly;
	private bool areButtonsHidden;
	private Transform tutorialTextBox;
	
	private InGameMenuNew inGameMenuNew;
	private InGameMapMenu inGameMapMenu;
	private ZombiePauseMenuNew zombiePauseMenuNew;
	
	private Paratroopers paratroopers;
	private int paratrooperCurrent;
	
	private bool isMissionTimerHidden;
	private bool isMissionTimerPermanentHidden;
	
	void Start()
	{
		inGameMenuNew = GetComponentInChildren<InGameMenuNew>();
		inGameMapMenu = GetComponentInChildren<InGameMapMenu>();
		zombiePauseMenuNew = GetComponentInChildren<ZombiePauseMenuNew>();
		if(inGameMenuNew != null)
		{
			inGameMenuNew.HideAllElements(false);
		}
		if(inGameMapMenu != null)
		{
			inGameMapMenu.HideAllElements(false);
		}
		if(zombiePauseMenuNew != null)
		{
			zombiePauseMenuNew.HideAllElements(false);
		}
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if(features != null)
		{
			paratroopers = features.GetComponent<Paratroopers>();
		}
		
		if(missionTimerText != null)
		{
			missionTimerText.Text = "";
		}
		if(speedBoostCountText != null)
		{
			speedBoostCountText.Text = "";
		}
	}
	
	public void HQButton()
	{
		HQReminder hqReminder = GetComponentInChildren<HQReminder>();
		if(hqReminder != null)
		{
			hqReminder.CheckAndDestroyHightlight();
		}
		bool isZombieHud = MenuProperties.nextMissionIsZombie || MenuProperties.currentLevelType == LevelType.BonusMode;
		ChangeStateTo(isZombieHud ? InGameButtonState.ZombiePauseMenu : InGameButtonState.PauseMenu);
	}
	
	public void MapButton()
	{
		ChangeStateTo(InGameButtonState.MapMenu);
		
		// the boot camp's map task is done once the map is open
		GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
		BootCamp bootCamp = (levelEnd != null) ? levelEnd.GetComponent<BootCamp>() : null;
		if(bootCamp != null && bootCamp.GetTutorialTask() == BootCamp.TutorialTasks.Map)
		{
			bootCamp.NextTask();
		}
	}
	
	public void ChangeStateTo(InGameButtonState state)
	{
		if(state == currentState)
		{
			return;
		}
		
		bool wasMenu = IsMenuState(currentState);
		switch(currentState)
		{
		case InGameButtonState.PauseMenu:
			if(inGameMenuNew != null)
			{
				inGameMenuNew.HideAllElements(true);
			}
			break;
		case InGameButtonState.ZombiePauseMenu:
			if(zombiePauseMenuNew != null)
			{
				zombiePauseMenuNew.HideAllElements(true);
			}
			break;
		case InGameButtonState.MapMenu:
			if(inGameMapMenu != null)
			{
				inGameMapMenu.HideAllElements(true);
			}
			break;
		}
		
		currentState = state;
		switch(state)
		{
		case InGameButtonState.ButtonsOnly:
			ShowButtons();
			break;
		case InGameButtonState.PauseMenu:
			HideButtons();
			if(inGameMenuNew != null)
			{
				inGameMenuNew.ShowAllElements(true);
			}
			break;
		case InGameButtonState.ZombiePauseMenu:
			HideButtons();
			if(zombiePauseMenuNew != null)
			{
				zombiePauseMenuNew.ShowAllElements(true);
			}
			break;
		case InGameButtonState.MapMenu:
			HideButtons();
			if(inGameMapMenu != null)
			{
				inGameMapMenu.ShowAllElements(true);
			}
			break;
		case InGameButtonState.ShowNothing:
			HideButtons();
			break;
		}
		
		if(IsMenuState(state) && !wasMenu)
		{
			PauseGame.Pause();
		}
		else if(!IsMenuState(state) && wasMenu)
		{
			PauseGame.Unpause();
		}
	}
	
	private bool IsMenuState(InGameButtonState state)
	{
		return state == InGameButtonState.PauseMenu || state == InGameButtonState.ZombiePauseMenu || state == InGameButtonState.MapMenu;
	}
	
	public InGameButtonState GetCurrentState()
	{
		return currentState;
	}
	
	private void HideButtons()
	{
		if(!areButtonsHidden)
		{
			areButtonsHidden = true;
			MoveButtons(hidePos);
		}
	}
	
	private void ShowButtons()
	{
		if(areButtonsHidden)
		{
			areButtonsHidden = false;
			MoveButtons(-hidePos);
		}
	}
	
	private void MoveButtons(Vector3 offset)
	{
		for(int i = 0; i < buttons.Length; i++)
		{
			if(buttons[i] != null)
			{
				buttons[i].localPosition += offset;
			}
		}
		if(tutorialTextBox != null)
		{
			tutorialTextBox.localPosition += offset;
		}
	}
	
	public Vector3 GetHidePos()
	{
		return hidePos;
	}
	
	public void SetTutorialTextBox(Transform textBox)
	{
		tutorialTextBox = textBox;
	}
	
	public void DisableBazookaIcon()
	{
		bazookaButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}
	
	public void HideMapMarkers()
	{
		transform.FindChild("ObjectMarkers").gameObject.SetActive(false);
	}
	
	public void ShowMapMarkers()
	{
		transform.FindChild("ObjectMarkers").gameObject.SetActive(true);
	}
	
	public void UpdateMissionTimerTime(int seconds)
	{
		if(missionTimerText == null)
		{
			return;
		}
		
		if(isMissionTimerHidden || isMissionTimerPermanentHidden || seconds > GameSettings.LimitToShowMissionTimer)
		{
			missionTimerText.Text = "";
			return;
		}
		
		if(seconds < 0)
		{
			seconds = 0;
		}
		missionTimerText.Text = (seconds / 60).ToString() + ":" + (seconds % 60).ToString("00");
		missionTimerText.SetColor((seconds <= GameSettings.LimitToAnimateMissionTimer && seconds % 2 == 0) ? Color.red : Color.white);
	}
	
	public void HideMissionTimer(bool isHidden)
	{
		isMissionTimerHidden = isHidden;
		if(isHidden && missionTimerText != null)
		{
			missionTimerText.Text = "";
		}
	}
	
	public void SetMissionTimerToPermanentHidden()
	{
		isMissionTimerPermanentHidden = true;
	}
	
	public void UpdateSpeedBoostCount(int seconds)
	{
		if(speedBoostCountText != null)
		{
			speedBoostCountText.Text = (seconds > 0) ? seconds.ToString() : "";
		}
	}
	
	public void checkQuickBuyButton()
	{
		if(paratroopers != null)
		{
			paratrooperCurrent = paratroopers.GetSoldierCount();
		}
		UpdateParatrooperQuickBuyButton();
	}
	
	public void DecreaseParatrooperCurrent()
	{
		if(paratrooperCurrent > 0)
		{
			paratrooperCurrent--;
		}
		UpdateParatrooperQuickBuyButton();
	}
	
	private void UpdateParatrooperQuickBuyButton()
	{
		if(paratroopers != null && paratrooperQuickBuyButton != null)
		{
			bool canBuy = paratrooperCurrent > 0 && paratrooperCurrent < paratroopers.GetMaxSoldierCount();
			paratrooperQuickBuyButton.GetComponent<UIButton>().SetControlState(canBuy ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
		}
	}
}
