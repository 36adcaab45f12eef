/*
 * Shows one random tip and, after a fixed wait, starts loading the next scene asynchronously.
 * Start sets the tip text, then runs a coroutine that waits showDuration plus one second (1.75 s)
 * before DoLevelLoad runs. DoLevelLoad fades out any menu music clone, then picks the scene: the
 * boot camp scene for a tutorial, otherwise a scene name left in nextLevelStr (cleared after use),
 * or else build index nextLevel + 1.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenLogic : MonoBehaviour {
	

	public GameObject tipObject;
	private AsyncOperation LoadingAsync;
	private readonly int NUMBER_OF_TIPS = 19;
	private readonly string tipFetchString = "TIP_";

	private readonly float showDuration = 0.75f;
	
	void Start () 
	{
		UpdateRandomTip();
		StartCoroutine(StartLevelLoad());
	}

	void UpdateRandomTip()
	{
		// The integer Random.Range excludes its upper bound, so the +1 makes tips 1 through 19 all
		// reachable, up to key "TIP_19".
		int randomTip = Random.Range(1, NUMBER_OF_TIPS+1);
		
		//Set the tip text
		tipObject.GetComponent<SpriteText>().Text = TextManager.GetText(tipFetchString+randomTip);
	}

	
	void Update () 
	{
	}
	
	void DoLevelLoad()
	{
		if (GameObject.Find("MenuMusic(Clone)") != null)
			GameObject.Find("MenuMusic(Clone)").GetComponent<MenuMusicAgent>().FadeOut();
		
		if (MenuProperties.isNextMissionTutorial)
		{
			SingleMissionFaceIds.ResetSingleMissionFaceIds();
			LoadingAsync = Application.LoadLevelAsync(GameSettings.bootCampSceneName);
		}
		
		else if (MenuProperties.isSingleMission)
		{
			SingleMissionFaceIds.ResetSingleMissionFaceIds();
			if (MenuProperties.nextLevelStr.Length > 0)
			{
				LoadingAsync = Application.LoadLevelAsync(MenuProperties.nextLevelStr);
				MenuProperties.nextLevelStr = string.Empty;
			}
			else
			{
				LoadingAsync = Application.LoadLevelAsync(MenuProperties.nextLevel + 1);
			}
		}
		
		else
		{
			if (MenuProperties.nextLevelStr.Length > 0)
			{
				LoadingAsync = Application.LoadLevelAsync(MenuProperties.nextLevelStr);
				MenuProperties.nextLevelStr = string.Empty;
			}
			else
			{
				LoadingAsync = Application.LoadLevelAsync(MenuProperties.nextLevel + 1);
			}
		}
	}
	
	IEnumerator StartLevelLoad()
	{
		yield return new WaitForSeconds(showDuration + 1f);
		Debug.Log ("Loading started");
		DoLevelLoad();
	}

}
