/*
 * Fills the pause screen's score, high score and wave labels once on Start, and offers closing
 * plus confirmation popups for aborting or replaying the zombie mode.
 */
using UnityEngine;

public class ZombiePauseMenu : MonoBehaviour {

	public GameObject scoreTextGO;

	public GameObject highScoreTextGo;

	public GameObject waveTextGO;

	private float firstPossibleHotkeyClose = 0.5f;

	void Start() {
		scoreTextGO.GetComponent<SpriteText>().Text = ZombieScore.GetScore().ToString();
		highScoreTextGo.GetComponent<SpriteText>().Text = ZombieScore.GetHighScore().ToString();
		// The wave label is the localized prefix followed directly by the wave number from the
		// object tagged LevelEnd, so a missing tag or component throws here.
		waveTextGO.GetComponent<SpriteText>().Text = TextManager.GetText ("ZOMBIE_DEBRIEF_WAVE") + GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<ZombieEndCheck>().GetZombieWaveNumber();
		firstPossibleHotkeyClose += Time.realtimeSinceStartup;
	}

	public void Close() {
		// Close puts the in-game buttons back to ButtonsOnly before destroying the menu, whereas
		// Remove only destroys it.
		InGameButtonsNew inGameButotns = GameObject.FindGameObjectWithTag("InGameButtons").transform.GetComponentInChildren<InGameButtonsNew>();
		inGameButotns.ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
		GameObject.Destroy(gameObject);
	}

	public void Remove() {
		GameObject.Destroy(gameObject);
	}

	public void ShowAbortDialog() {
		PopupFactory.CreateTwoButton(PopupController.PopupImage.Basic, TextManager.GetText ("ABORT_WARNING"), TextManager.GetText ("ABORT_DESCRIPTION"), TextManager.GetText ("NO"), TextManager.GetText ("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.AbortMission);
	}

	public void Replay()
	{

		PopupFactory.CreateTwoButton(PopupController.PopupImage.Basic, TextManager.GetText ("REPLAY"), TextManager.GetText ("REPLAY_DESCRIPTION"), TextManager.GetText ("NO"), TextManager.GetText ("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.ZombieReplay);

	}
}
