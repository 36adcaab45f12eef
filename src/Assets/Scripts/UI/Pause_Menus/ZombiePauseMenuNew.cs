/*
 * Drives the zombie-mode pause panel: Start writes localized labels, ShowAllElements refreshes
 * score, high score and wave before sliding the panel in, and HideAllElements slides it out and
 * closes any open options panel. Hiding and showing move the panel by the same offset in opposite
 * directions, so they are meant to alternate. The abort, replay and options handlers share one
 * real-time cooldown that blocks repeated presses for a second. Abort and replay report the run's
 * end when pressed, then open a confirmation popup whose YES action does the abort or replay.
 */
using UnityEngine;
using System;

public class ZombiePauseMenuNew : MonoBehaviour {
    public Transform pauseText;
    public Transform waveText;
    public Transform scoreText;
    public Transform scoreAmountText;
    public Transform highScoreText;
    public Transform highScoreAmountText;
    public Transform abortText;
    public Transform replayText;

    /// <summary>
    /// Seconds for each slide; with ignoretimescale set, the tween runs even while game time is
    /// paused.
    /// </summary>
    private readonly float elementsHideTime = 0.35f;
    /// <summary>
    /// Offset added on hide and subtracted on show; hiding from y 0 puts the panel at y -250 and
    /// showing brings it back.
    /// </summary>
    private readonly Vector3 hidePos = new Vector3(0f, -250f, 0f);

    private OptionsLiteLogic optionsLiteLogic;
    private string waveTextLocalized = "empty";

    /// <summary>
    /// Real-time moment before which BackButton and the three action handlers return early; it
    /// starts at 0, so the first press always passes.
    /// </summary>
    private float nextPossibleZombiePauseActionTime;
    private readonly float zombieErrorCooldown = 1f; // seconds

    void Start() {
        LocalizeTexts();
    }

    void Update() {}

    private void LocalizeTexts() {
        pauseText.GetComponent<SpriteText> ().Text = TextManager.GetText ("PAUSED").ToUpper ();
        scoreText.GetComponent<SpriteText> ().Text = TextManager.GetText ("ZOMBIE_DEBRIEF_SCORE").ToUpper ();
        highScoreText.GetComponent<SpriteText> ().Text = TextManager.GetText ("ZOMBIE_DEBRIEF_HIGH_SCORE").ToUpper ();
        abortText.GetComponent<SpriteText> ().Text = TextManager.GetText ("ABORT_WARNING").ToUpper ();
        replayText.GetComponent<SpriteText> ().Text = TextManager.GetText ("REPLAY").ToUpper ();

        // The localized wave label is kept in a field as well as shown; UpdateTexts later replaces
        // the on-screen text with just the wave number.
        waveTextLocalized = TextManager.GetText ("ZOMBIE_DEBRIEF_WAVE").ToUpper ();
        waveText.GetComponent<SpriteText> ().Text = waveTextLocalized;
    }

    private void UpdateTexts() {
        scoreAmountText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ZombieScore.GetScore().ToString());
        highScoreAmountText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ZombieScore.GetHighScore().ToString());
        waveText.GetComponent<SpriteText>().Text = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<ZombieEndCheck> ().GetZombieWaveNumber().ToString();
    }

    public void HideAllElements(bool useAnimation) {
        if(useAnimation) {
            iTween.MoveTo(gameObject, iTween.Hash(
                "position", transform.position + hidePos,
                "time", elementsHideTime,
                "ignoretimescale", true)
            );
        }
        else {
            transform.position += hidePos;
        }
        // Hiding also dismisses the options panel opened by OpenOptions and drops the reference,
        // so the next OpenOptions creates a fresh one.
        if(optionsLiteLogic != null) {
            optionsLiteLogic.ResetToHiddenState();
            optionsLiteLogic = null;
        }
    }

    public void ShowAllElements(bool useAnimation) {
        UpdateTexts();
        if(useAnimation) {
            StartCoroutine(StartShowElements());
        }
        else {
            transform.position -= hidePos;
        }
    }

    private System.Collections.IEnumerator StartShowElements() {
        // Waits 0.1 s of real time rather than scaled time, so the delay still elapses while the
        // game is paused, then slides back by hidePos.
        float endTime = Time.realtimeSinceStartup + 0.1f;
        while(Time.realtimeSinceStartup < endTime) {
            yield return 0;
        }
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", transform.position - hidePos,
            "time", elementsHideTime,
            "ignoretimescale", true)
        );
    }

    public void BackButton() {
        // BackButton honours the cooldown but does not start it.
        if(Time.realtimeSinceStartup < nextPossibleZombiePauseActionTime)
            return;        
        transform.parent.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
    }

    public void AbortZombie() {
        if(Time.realtimeSinceStartup < nextPossibleZombiePauseActionTime)
            return;

        // The end-of-run statistics are sent as soon as the button is pressed, ahead of the
        // player's answer in the popup.
        onZombieModeEnd();

        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, Statistics.Event_SubID_ZombieGiveup, getZombieStatisticString());
        
        // Pressing at t = 10 s blocks every guarded handler until t = 11 s.
        nextPossibleZombiePauseActionTime = Time.realtimeSinceStartup + zombieErrorCooldown;
        
        PopupFactory.CreateTwoButton(
            PopupController.PopupImage.Basic, 
            TextManager.GetText("ABORT_WARNING"), 
            TextManager.GetText("ABORT_DESCRIPTION"), 
            TextManager.GetText("NO"), 
            TextManager.GetText("YES"), 
            PopupController.ButtonActionType.Close, 
            PopupController.ButtonActionType.AbortMission
        );
    }

    public void ReplayZombie() {
        if(Time.realtimeSinceStartup < nextPossibleZombiePauseActionTime)
            return;

        onZombieModeEnd();

        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, Statistics.Event_SubID_ZombieRestart, getZombieStatisticString());

        nextPossibleZombiePauseActionTime = Time.realtimeSinceStartup + zombieErrorCooldown;

        PopupFactory.CreateTwoButton(
            PopupController.PopupImage.Basic, 
            TextManager.GetText("REPLAY"), 
            TextManager.GetText("REPLAY_DESCRIPTION"), 
            TextManager.GetText("NO"), 
            TextManager.GetText("YES"), 
            PopupController.ButtonActionType.Close, 
            PopupController.ButtonActionType.ZombieReplay
        );
    }

    public void OpenOptions() {
        if(Time.realtimeSinceStartup < nextPossibleZombiePauseActionTime)
            return;

        nextPossibleZombiePauseActionTime = Time.realtimeSinceStartup + zombieErrorCooldown;

        // Toggles: one press loads and instantiates the options prefab, the next hides it and
        // forgets it, each press restarting the cooldown.
        if(optionsLiteLogic == null) {
            GameObject optionsObj = Instantiate(Resources.Load("options/OptionsLitePrefab", typeof(GameObject))) as GameObject;
            optionsLiteLogic = optionsObj.GetComponent<OptionsLiteLogic>();
        }
        else {
            optionsLiteLogic.ResetToHiddenState();
            optionsLiteLogic = null;
        }
    }

    private void onZombieModeEnd() {
        Statistics.sendFail(Statistics.Event_MainID_GameTimeZombie, string.Empty, getZombieStatisticString());
        if (MM.useTalkingdata()) {
            // The mission name is the localized zombie label plus MenuProperties.nextLevel divided
            // by 8 with integer division, so 17 gives 2.
            TDGAMission.OnFailed(TextManager.GetText("STATISTICS_ZOMBIE") + (MenuProperties.nextLevel / 8), "GiveUp");
            System.Collections.Generic.Dictionary<string, object> killedBadies = new System.Collections.Generic.Dictionary<string, object>();
            // Extra event data goes to TalkingData only when MM.useTalkingdata() is true; the wave
            // is sent as a string, the score as its raw value.
            killedBadies.Add(TextManager.GetText("STATISTICS_ZOMBIE_WAVE"), (string.Empty + GetWaveNum()));
            killedBadies.Add(TextManager.GetText("STATISTICS_ZOMBIE_SCORE"), ZombieScore.GetScore());
            TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_ZOMBIE") + (MenuProperties.nextLevel / 8), killedBadies);
        }
    }

    private string getZombieStatisticString() {
        // Builds a pipe-separated record: login count 3, wave 5, score 1200 and level Zombie1 give
        // 3|5|1200|Zombie1.
        return string.Empty + MenuProperties.LoginCount + "|" + GetWaveNum() + "|" + ZombieScore.GetScore() + "|" + Application.loadedLevelName;
    }

    private int GetWaveNum() {
        // Searches for the LevelEnd-tagged object on every call, so each statistics call repeats
        // the lookup.
        return GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<ZombieEndCheck>().GetZombieWaveNumber();
    }
}
