/*
 * Runs the loading scene. Start puts a random tip into the TipText object, and the first Update
 * starts one coroutine that waits 1.5 seconds and then loads the next level asynchronously. That
 * level is MenuProperties.nextLevelStr when it is set, otherwise the number stored by
 * LoadLevelWithLoadScreen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Troopers/LevelLoading/LevelLoadLogic")]
public class LevelLoadLogic : MonoBehaviour 
{
	private const int NUMBER_OF_TIPS = 19;
	private const string tipFetchString = "TIP_";
	private const string zombieTipFetchString = "ZOMBIETIP";
	private string tipToShow = string.Empty;
	
	private AsyncOperation LoadingAsync;
	private bool loadStarted = false;
	
	private GameObject tipTextGO;
	
	void Start () 
	{
		FetchRandomTip();
		tipTextGO = GameObject.Find( "TipText" );
		// Texts of five characters or fewer are not shown.
		if( tipToShow.Length > 5 )
		{
			tipTextGO.GetComponent<TextUpdater>().SetText( tipToShow );
		}
	}
	
	private void FetchRandomTip()
	{
		// The maximum is exclusive, giving 1 to 19. Because 4 and 9 become 3 and 8, tips 3 and 8
		// come up twice as often.
		int tipRandom = Random.Range( 1, (NUMBER_OF_TIPS+1) );
		// Skip tips with no text in them
		
		if( tipRandom == 4 || tipRandom == 9 )
		{
			tipRandom--;
		}
		
		tipToShow = TextManager.GetText( tipFetchString + tipRandom );
		
		if( MenuProperties.nextMissionIsZombie )
		{
			// The zombie tip
			tipToShow = TextManager.GetText( zombieTipFetchString );
		}
	}
	
	private IEnumerator LoadNextLevel()
	{
		yield return new WaitForSeconds(1.5f);
        
		if( MenuProperties.nextLevelStr.Length > 0 )
		{
	        LoadingAsync = Application.LoadLevelAsync( MenuProperties.nextLevelStr );
			// Clearing the name means a later load falls back to the stored number.
			MenuProperties.nextLevelStr = string.Empty;
		}
		else
		{
	        LoadingAsync = Application.LoadLevelAsync( LoadLevelWithLoadScreen.GetLevel() );
		}
		
        while (!LoadingAsync.isDone)
        {
            yield return 0;
        }
    }

	void Update () 
	{
		if( !loadStarted )
		{
			loadStarted = true;
			StartCoroutine(LoadNextLevel());
		}
	}
}
