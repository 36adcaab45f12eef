/*
 * Shows the end screen of a bonus level and awards its command points. Launch_Bonus slides the
 * panel in and fades in the black backdrop. On success it stamps the result and adds the main
 * reward to both current and permanent command points, plus the bonus reward if a secondary
 * mission succeeded, then saves. The exit buttons lead through StartLevelLoad, which after a short
 * real-time wait loads either a one-time chapter intro or outro or the main menu, each via
 * LevelLoadingScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusDebrief : MonoBehaviour {

    /// <summary>
    /// Holds a list of reward amounts; GetReward returns 0 for an index past the end.
    /// </summary>
    public class LevelRewardData
    {
        private int[] RewardNum;
        public LevelRewardData(params int[] value)
        {
            if (value != null)
            {
                RewardNum = value;
            }
        }
        public int GetReward(int index)
        {
            if (index < RewardNum.Length)
            {
                return RewardNum[index];
            }
            return 0;
        }

    }

    /// <summary>
    /// Rewards keyed by level number; for example levelReward[34].GetReward(1) is 500 and
    /// GetReward(2) is 0.
    /// </summary>
    public Dictionary<int, BonusDebrief.LevelRewardData> levelReward = new Dictionary<int,LevelRewardData>{
        {33,new LevelRewardData(1000,500)},
        {34,new LevelRewardData(2000,500)},
        {35,new LevelRewardData(1500,500)},
    };

public AudioSource counterAudio;
private Color BGPlaneColor;
public SpriteText topic;
public SpriteText mainMission;
public SpriteText bonusMission;
public SpriteText cpAward;
public GameObject levelSuccess;
public GameObject levelFailure;
public GameObject stamp;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void Launch_Bonus(bool isSuccess)
    {
        levelSuccess.SetActive(isSuccess);
        levelFailure.SetActive(!isSuccess);

        // The panel sits two levels up the hierarchy and is moved to its parent's origin before
        // the tweens start.
        transform.parent.parent.transform.localPosition = Vector3.zero;

        // The backdrop's current colour is read first, because ColorFrom below animates from a
        // transparent copy back to this colour.
        BGPlaneColor = transform.parent.parent.FindChild("BlackPlane").renderer.material.color;

        InGameButtonsNew mInGameButtonsNew = transform.parent.parent.parent.GetComponentInChildren<InGameButtonsNew>();
        mInGameButtonsNew.ChangeStateTo(InGameButtonsNew.InGameButtonState.ShowNothing);

        counterAudio.volume = GameSettings.audioEffectVolume;

        // MoveFrom starts the foreground at local y -200 and slides it back to its current
        // position in 0.5 s.
        iTween.MoveFrom(transform.parent.parent.FindChild("FG").gameObject
    ,iTween.Hash("y", -200, "time", 0.5f, "easeType", "linear", "isLocal", true));

        Color from = BGPlaneColor;
        Color to = from;
        to.a = 0;

        iTween.ColorFrom(transform.parent.parent.FindChild("BlackPlane").gameObject
            , iTween.Hash("color", to, "time", 0.5f, "easeType", "linear"));
        if (isSuccess)
        {
            stamp.transform.localScale = Vector3.zero;
            stamp.transform.localPosition = new Vector3(240, -13.0f, -20.0f);
            // The stamp grows from zero to 0.4 scale while sliding from x 240 to 50. Both tweens
            // wait 0.5 s, the panel's own tween time.
            iTween.ScaleTo(stamp, iTween.Hash("scale", Vector3.one * 0.4f, "delay", 0.5f, "time", 0.25f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(stamp, iTween.Hash("position", new Vector3(50, -13, -20), "delay", 0.5f, "time", 0.25f, "easetype", iTween.EaseType.linear, "islocal", true));

            topic.Text = TextManager.GetText("MISSION_SUCCESS");
            Debug.LogError(MenuProperties.nextLevel);
            mainMission.Text = BonusLevelManager.bonusLevelData.Output1Amount.ToString();
            // The main reward is always added on success, to both the current and the permanent
            // command points.
            CommandPoints.AddCommandPoints( BonusLevelManager.bonusLevelData.Output1Amount);
            CommandPoints.AddPermanentCommandPoints(BonusLevelManager.bonusLevelData.Output1Amount);

            // The bonus reward depends only on whether at least one secondary mission succeeded,
            // not on how many did.
            if (LevelStatics.GetSuccessfulSecondaryMissionCount() > 0)
            {
                bonusMission.Text = BonusLevelManager.bonusLevelData.Output2Amount.ToString();
                CommandPoints.AddCommandPoints(BonusLevelManager.bonusLevelData.Output2Amount);
                CommandPoints.AddPermanentCommandPoints(BonusLevelManager.bonusLevelData.Output2Amount);
            }
            else
            {
                bonusMission.Text = "0";
            }
            // Saving happens only on success; a failure awards nothing and does not save.
            SaveSystem.Save();

            if (bonusMission.Text.Equals("0"))
            {
            }
            // The total is rebuilt by parsing the two shown texts. With rewards 1000 and 500 it
            // reads 1500, or 1000 with no bonus.
            cpAward.Text = (int.Parse(mainMission.Text) + int.Parse(bonusMission.Text)).ToString();
        }
        else
        {
            topic.Text = TextManager.GetText("MISSION_FAILED");
            mainMission.Text = "0";
            bonusMission.Text = "0";
            if (bonusMission.Text.Equals("0"))
            {
            }
            cpAward.Text = "0";
        }
    }

	void ExitToMain()
	{	
        // Loads the main menu through LevelLoad.LoadAs2D on the object tagged LevelLoader.
        GameObject objLevelLoader = GameObject.FindGameObjectWithTag("LevelLoader");
        objLevelLoader.GetComponent<LevelLoad>().LoadAs2D(GameSettings.mainMenuSceneName);
	}

	void GotoStrengthen()
	{
        //Sometimes go in equipment scene , sometimes go in special ability scene 
        if (UnityEngine.Random.value > 0.6f)
        {
            // Random.value is above 0.6 about 40% of the time, so gotoEquip is reset in roughly
            // 40% of calls and gotoSpecial otherwise.
            LevelEnd.gotoEquip = 0;
        }
        else
        {
            LevelEnd.gotoSpecial = 0;
        }
        // ForwardButtonClicked only starts StartLevelLoad, which first waits 0.2 s. Its
        // LevelStatics checks therefore run after ResetLevelStatics below.
        ForwardButtonClicked();
        LevelStatics.ResetLevelStatics();
        //for talkingdata
        if (MM.useTalkingdata())
        {
            // An analytics event carrying the next level number is sent only when
            // MM.useTalkingdata() returns true.
            var pairs = new Dictionary<string, object>();

            pairs.Add("变强", MenuProperties.nextLevel);
            TalkingDataGA.OnEvent("变强", pairs);
        }
	}




	public void ForwardButtonClicked()
	{
        StartCoroutine(StartLevelLoad());
	}

    private IEnumerator StartLevelLoad()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the 0.2 s wait also ends while the game
        // is paused.
        float endTime = Time.realtimeSinceStartup + 0.2f;				

        while (Time.realtimeSinceStartup < endTime) {					
            yield return 0;				
        }		

        string currentLevelName = Application.loadedLevelName;
        // Each intro needs a successful finish of its level, and its flag is set before loading,
        // so it shows only once. Level7 leads to chapter 2, Level15 to 3, Level23 to 4, and
        // Level31 to the outro, loaded as chapter 5.
        if (LevelStatics.isMissionPlayedSuccessfully && !MenuProperties.isChapterIntroShown[1] && currentLevelName == "Level7")
        {
            MenuProperties.chapterChange = 2;
            MenuProperties.isChapterIntroShown[1] = true;
            LoadChapterIntro(2);
        }
        else if (LevelStatics.isMissionPlayedSuccessfully && !MenuProperties.isChapterIntroShown[2] && currentLevelName == "Level15")
        {
            MenuProperties.chapterChange = 3;
            MenuProperties.isChapterIntroShown[2] = true;
            LoadChapterIntro(3);
        }
        else if (LevelStatics.isMissionPlayedSuccessfully && !MenuProperties.isChapterIntroShown[3] && currentLevelName == "Level23")
        {
            MenuProperties.chapterChange = 4;
            MenuProperties.isChapterIntroShown[3] = true;
            LoadChapterIntro(4);
        }
        else if (LevelStatics.isMissionPlayedSuccessfully && !MenuProperties.isOutroShown && currentLevelName == "Level31")
        {
            MenuProperties.isOutroShown = true;
            LoadChapterIntro(5);
        }
        else
        {
            LoadBriefing();
        }
    }

    private void LoadChapterIntro(int number)
    {
        // For example, number 3 gives chapter3_intro, passed on through
        // MenuProperties.nextLevelStr while LevelLoadingScene loads.
        string nextLevelStr = "chapter"+number+"_intro";
        MenuProperties.nextLevelStr = nextLevelStr;
        Application.LoadLevel("LevelLoadingScene");
    }

    private void LoadBriefing()
    {
        // In every other case, the loading scene is pointed at the main menu.
        MenuProperties.nextLevelStr = GameSettings.mainMenuSceneName;
        Application.LoadLevel("LevelLoadingScene");
    }
}
