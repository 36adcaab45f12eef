/*
 * Runs the zombie-mode end-of-round debrief panel. The panel sits far off-screen until Launch is
 * called. Launch brings it into view, works out score and command-point multipliers from owned
 * items, picks a rating message and animates the panel in. It also submits the score, awards
 * command points and saves. After a 0.3 second delay, repeating ticks count the displayed score up
 * to the multiplied target while a counter sound plays, and the sound stops when the target is
 * reached.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Troopers/Zombie/ZombieDebrief")]
public class ZombieDebrief : MonoBehaviour
{
	public Transform score;
    public Transform highScore;
    public Transform newHighScoreText;
    public Transform ScoreTexts;
    public SpriteText cpAward;
    public Transform scoreText;
    public Transform waveText;
    public Transform crossImage;
    public Transform objectRoot;
    public Transform shareButton;
    public Transform gamecenterButton;

    private float startTime;
    private bool isMoved;

    private Color BGPlaneColor;

    /// <summary>
    /// Each count-up tick adds a random amount between these two fractions of the target score, so
    /// a large target is reached in roughly 17 to 34 ticks.
    /// </summary>
    private readonly float lowIntFactor = 0.03f;
    private readonly float highIntFactor = 0.06f;
    /// <summary>
    /// Seconds between count-up ticks, and also the delay before the first repeated tick.
    /// </summary>
    private readonly float scoreUpdateDelay = 0.05f;

    private bool isCountAnimationDone;
    /// <summary>
    /// Score currently shown by the count-up animation. It advances toward the multiplied score and
    /// is not reset by Launch or Replay.
    /// </summary>
    private int tempZombierScore;

    //For double and 5xcp.
    private int cpMultiple = 1;
    //For double only.
    private int scoreMultiple = 1;

    public AudioSource counterAudio;

    /// <summary>
    /// Rating messages are loaded once in Start. The high-score message replaces the tiered ones
    /// when a new record is set.
    /// </summary>
    private string highScoreMessageLocalized;
    private string scoreMessage1Localized;
    private string scoreMessage2Localized;
    private string scoreMessage3Localized;
    private string scoreMessage4Localized;

    private void Awake()
    {
    }

    void Start()
    {
        highScoreMessageLocalized = TextManager.GetText("ZOMBIE_SCORE_MESSAGE_HIGH");
        scoreMessage1Localized = TextManager.GetText("ZOMBIE_SCORE_MESSAGE1");
        scoreMessage2Localized = TextManager.GetText("ZOMBIE_SCORE_MESSAGE2");
        scoreMessage3Localized = TextManager.GetText("ZOMBIE_SCORE_MESSAGE3");
        scoreMessage4Localized = TextManager.GetText("ZOMBIE_SCORE_MESSAGE4");
        scoreText.GetComponent<SpriteText>().Text = scoreMessage1Localized;
        startTime = Time.time;
    }

    /// <summary>
    /// On the first LateUpdate after isMoved is cleared, the whole debrief root is hidden by moving
    /// its grandparent far out of view. Replay clears the flag so the panel is hidden again for the
    /// next round.
    /// </summary>
    void LateUpdate()
    {
        if (isMoved == false)
        {
            transform.parent.parent.transform.localPosition = new Vector3(99999, 99999, 99999);
            isMoved = true;
        }
    }

    /// <summary>
    /// After the given delay, starts the counter sound and the repeating DoScoreUpdate ticks, so
    /// the panel's slide-in and fade animations begin first.
    /// </summary>
    IEnumerator LateLaunch(float time)
    {
        yield return new WaitForSeconds(time);
        counterAudio.Play();
        InvokeRepeating("DoScoreUpdate", scoreUpdateDelay, scoreUpdateDelay);
    }

    /// <summary>
    /// Maps the loaded scene name to a zombie level from 1 to 4, and any other scene gives 0.
    /// </summary>
    int CalculateCurrentZombieLevel()
    {
        int level = 0;
        if (Application.loadedLevelName == "Level8")
        {
            level = 1;
        }
        else if (Application.loadedLevelName == "Level16")
        {
            level = 2;
        }
        else if (Application.loadedLevelName == "Level24")
        {
            level = 3;
        }
        else if (Application.loadedLevelName == "Level32")
        {
            level = 4;
        }
        return level;
    }

    /// <summary>
    /// Shows and fills the debrief. It must run after the round's score is final, because every
    /// displayed, submitted and awarded value here is read from ZombieScore.
    /// </summary>
    public void Launch()
    {
        Debug.LogError("僵尸积分计算:" + ZombieScore.GetScore() + "");
          
       
        
        // Multipliers are recomputed on each launch. ZombieUnlock doubles the score and multiplies
        // CP by 5, and CPx2 doubles the score again, so owning both gives a score multiple of 4.
        cpMultiple = 1;
        scoreMultiple = 1;
        if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.ZombieUnlock))
        {
            cpMultiple = 5;
            scoreMultiple = 2;
        }

        // 主界面double也可以支获取双倍积分.
        if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2))
        {
            scoreMultiple *= 2;
        }

        // Undoes the off-screen parking done in LateUpdate before animating.
        transform.parent.parent.transform.localPosition = Vector3.zero;
        BGPlaneColor = transform.parent.parent.FindChild("BlackPlane").renderer.material.color;
        objectRoot.parent.GetComponentInChildren<InGameButtonsNew>().ChangeStateTo(
            InGameButtonsNew.InGameButtonState.ShowNothing);
        Vector3 scoreTextLocal = ScoreTexts.localPosition;

        counterAudio.volume = GameSettings.audioEffectVolume;

       

        // On a new record, the stored high score is the multiplied score. Otherwise the rating
        // message is chosen from the multiplied score: for example, 75000 is under 100000 so
        // message 2 is shown, and 200000 or more gives message 4.
        if (ZombieScore.DidWeGetNewHighScore())
        {
            ZombieScore.SetHighScore(ZombieScore.GetScore() * scoreMultiple);
            newHighScoreText.renderer.enabled = true;
            crossImage.renderer.enabled = true;
            scoreText.GetComponent<SpriteText>().Text = highScoreMessageLocalized;

            iTween.ScaleFrom(crossImage.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.8f,
                                                        "easeType", iTween.EaseType.spring));
            iTween.ScaleFrom(newHighScoreText.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.7f,
                                                        "easeType", iTween.EaseType.easeOutBounce));
        }
        else
        {
            long curScore = ZombieScore.GetScore() * scoreMultiple;
            crossImage.renderer.enabled = false;
            newHighScoreText.renderer.enabled = false;
            if (curScore < 40000)
            {
                scoreText.GetComponent<SpriteText>().Text = scoreMessage1Localized;
            }
            else if (curScore < 100000)
            {
                scoreText.GetComponent<SpriteText>().Text = scoreMessage2Localized;
            }
            else if (curScore < 200000)
            {
                scoreText.GetComponent<SpriteText>().Text = scoreMessage3Localized;
            }
            else
            {
                scoreText.GetComponent<SpriteText>().Text = scoreMessage4Localized;
            }
            scoreTextLocal.x = 0;
        }

        // MoveFrom and ColorFrom animate from the given values to the current ones. The foreground
        // slides up from 200 units below, and the black plane fades in from transparent to its
        // original colour.
        iTween.MoveFrom(transform.parent.parent.FindChild("FG").gameObject,
                        iTween.Hash("y", -200, "time", 0.5f, "easeType", "linear", "isLocal", true));

        Color tempBGPlaneColor = BGPlaneColor;
        Color tempBGPlaneColor2 = tempBGPlaneColor;
        tempBGPlaneColor2.a = 0;
        iTween.ColorFrom(transform.parent.parent.FindChild("BlackPlane").gameObject,
                        iTween.Hash("color", tempBGPlaneColor2, "time", 0.5f, "easeType", "linear"));

        // The score text is first set to the final value, then UpdateScoreText below overwrites it
        // with the first count-up step.
        score.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount((ZombieScore.GetScore() * scoreMultiple).ToString());
        // The multiplied score is submitted only while the ranking activity is still running and
        // the raw score is under 5000000.
        if (CreakPro.IsCreakVer() == false)
        {
            if (GameSettings.ZombieRankActivitisEnd == false && ZombieScore.GetScore() < 5000000)
            {
                MM.SendDataToSever_Score((ZombieScore.GetScore() * scoreMultiple).ToString());
            }
        }
        else
        {
            MM.showToast("请您在正规渠道下载应用继续游戏！");
        }
        highScore.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ZombieScore.GetHighScore().ToString());

		//Actually show how many waves they completed, not how many the level designer put in.
		waveText.GetComponent<SpriteText>().Text = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<ZombieEndCheck>().GetZombieWaveNumber().ToString();

        // CP award example: a raw score of 1000 with both items gives 1000 × 4 × ZombieCpValueRate
        // × 5. The float is truncated to int when added to the player's points.
        float cpAwardValue = ZombieScore.GetScore() * scoreMultiple * GameSettings.ZombieCpValueRate * cpMultiple;
        cpAward.Text = Functions.GetSpaceToCPAmount(cpAwardValue.ToString());

        CommandPoints.AddCommandPoints((int)(cpAwardValue));
        UpdateScoreText();
        // Saves after awarding points so the new high score and CP total persist.
        SaveSystem.Save();

        StartCoroutine(LateLaunch(0.3f));
    }

    /// <summary>
    /// Called repeatedly by InvokeRepeating. Once the shown score equals the target, it stops the
    /// counter sound and marks the animation finished.
    /// </summary>
    void DoScoreUpdate()
    {
        if (!UpdateScoreText())
        {
            if (counterAudio.isPlaying)
            {
                counterAudio.Stop();
            }
            isCountAnimationDone = true;
        }
    }

    public void ShareButton()
    {
    }

    public void ZombieGameCenter()
    {
        Application.OpenURL("gamecenter:");
    }

    /// <summary>
    /// Reports the round before loading the main menu scene.
    /// </summary>
    private void ExitToMain()
    {
        onZombieModeEnd();
        GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().LoadAs2D(GameSettings.mainMenuSceneName);
    }

    /// <summary>
    /// Restarts the round. It reports the replay click and round stats, ignores the next soldier
    /// touch and removes any open pause menu. It also asks ZombieEndCheck to replay and destroys
    /// the level-end music so it restarts. Each tagged object is optional.
    /// </summary>
    public void Replay()
    {
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, Statistics.Event_SubID_ZombieReplay, getZombieStatisticString());
        
        onZombieModeEnd();

        GameObject.FindGameObjectWithTag("Features").GetComponent<SoldierMove>().DoNotTakeNextTouch();

        isMoved = false;

		//Clean up the pause menu - if it exists.
		GameObject pm = GameObject.FindGameObjectWithTag("ZombiePauseMenu");
		
		if(pm != null)
		{
			pm.GetComponent<ZombiePauseMenu>().Remove();
		}

		//Tell the ZombieEndCheck to replay.
		GameObject levelEndCheck = GameObject.FindGameObjectWithTag("LevelEnd");
		if(levelEndCheck != null)
		{
			ZombieEndCheck check = levelEndCheck.transform.GetComponent<ZombieEndCheck>();
			
			if(check != null)
			{
				check.Replay();	
			}
		}

		//Clean up ending music (so that it restarts) in the audio object.
		GameObject levelEndMusicObject = GameObject.FindGameObjectWithTag("LevelEndMusic");
		if(levelEndMusicObject != null)
		{
			LevelEndAudioAgent agent = levelEndMusicObject.transform.GetComponent<LevelEndAudioAgent>();
			
			if(agent != null)
			{
				agent.DestroyLevelEndAudio();
			}
		}
		


        startTime = Time.time;
    }

    /// <summary>
    /// Sends the round's statistics. With TalkingData it also completes a mission and logs the wave
    /// count and multiplied score, keyed by MenuProperties.nextLevel / 8, which is an integer
    /// division.
    /// </summary>
    void onZombieModeEnd()
    {
        Statistics.sendSuc(Statistics.Event_MainID_GameTimeZombie, "", getZombieStatisticString());

        if (MM.useTalkingdata())
        {
            TDGAMission.OnCompleted(TextManager.GetText("STATISTICS_ZOMBIE") + MenuProperties.nextLevel / 8);
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(
                TextManager.GetText("STATISTICS_ZOMBIE_WAVE"),
                ("" + GetWaveNum())
                );
            param.Add(TextManager.GetText("STATISTICS_ZOMBIE_SCORE"), ((ZombieScore.GetScore() * scoreMultiple)));
            TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_ZOMBIE") + MenuProperties.nextLevel / 8, param);
        }
    }

    /// <summary>
    /// Pipe-separated login count, wave number, unmultiplied score and scene name.
    /// </summary>
    private string getZombieStatisticString()
    {
        return "" + MenuProperties.LoginCount + "|" + GetWaveNum() + "|" + ZombieScore.GetScore() + "|" + Application.loadedLevelName;
    }

    private int GetWaveNum()
    {
		int waveNum = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<ZombieEndCheck>().GetZombieWaveNumber();
        return waveNum;
    }

    /// <summary>
    /// Advances the count-up by one step and refreshes the CP text. Once the shown score equals the
    /// target, it returns false without changing anything. The score is cast to int before
    /// multiplying.
    /// </summary>
    bool UpdateScoreText()
    {
        int targetValue = (int)ZombieScore.GetScore() * scoreMultiple;

        if (targetValue == tempZombierScore)
        {
            return false;
        }

        // For a target of 10000, each step adds 300 to 599.
        tempZombierScore = CalculateNextTempValue(tempZombierScore,
            (int)(lowIntFactor * targetValue), (int)(highIntFactor * targetValue), targetValue);
        score.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempZombierScore.ToString());

        float cpAwardValue = ZombieScore.GetScore() * scoreMultiple * GameSettings.ZombieCpValueRate * cpMultiple;
        cpAward.Text = Functions.GetSpaceToCPAmount(cpAwardValue.ToString());
        return true;
    }

    // Do one calculation of next value for score counter animation.
    private int CalculateNextTempValue(int startValue, int minRandomAdd, int maxRandomAdd, int maxValue)
    {
        // Random.Range with ints excludes the upper bound. For a target of 20, the bounds truncate
        // to 0 and 1, so the random add is always 0 and the check below forces +1 per tick.
        int calcTemp = startValue + Random.Range(minRandomAdd, maxRandomAdd);

        if (calcTemp == startValue && startValue < maxValue)
        {
            calcTemp = startValue + 1;
        }

        // Clamps so the count lands exactly on the target, which is what ends the animation in
        // UpdateScoreText.
        if (calcTemp > maxValue)
        {
            calcTemp = maxValue;
        }

        return calcTemp;
    }
}
