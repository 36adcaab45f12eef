/*
 * Tracks progress toward thirty achievements in static arrays indexed by the integer value of
 * AchievementType: each one has a state and a running count checked against a fixed threshold.
 * Gameplay code raises progress through IncreaseAndCheck, CheckAgainstValue or
 * CheckUniformAchievement, and reaching a threshold calls SubmitAchievement. SubmitAchievement
 * does nothing until Init has built the identifier table, and it moves an achievement out of
 * LOCKED at most once. Authentication callbacks switch whether posting is allowed, and a
 * finished-report callback marks the matching achievement DONE. GetData and SetData flatten the
 * states and counts into one 60-int array for saving and restoring.
 */
using UnityEngine;
using System.Collections;
using System;




/// <summary>
/// All state is static, so progress is shared across scenes until SetData or ResetData replaces it.
/// </summary>
public static class AchievementAgent
{
	/// <summary>
	/// GetData saves these values as their integers (LOCKED 0, INQUEUE 1, DONE 2), so reordering
	/// them changes how saved data is read back.
	/// </summary>
	private enum AchievementSituation {
		LOCKED,
		INQUEUE,
		DONE,
	}
	
	/// <summary>
	/// Member order matters. Each value's integer is the index into the state, count, threshold and
	/// identifier arrays, so new members must be appended and every array grown to match.
	/// </summary>
	public enum AchievementType 
	{
		DEATH_FROM_ABOVE,    //0
		DECKED_OUT,          //1
		DIVERSE_TACTICS,     //2
		GRENADIER,           //3
		SPOTTER,             //4
		ROCKETMAN,           //5
		ARE_YOU_TRYING,      //6
		MOBA_MASTER,         //7
		BOOT_CAMP,           //8
		TANK_HUNTER,         //9
		MEDAL_OF_HONOR,      //10
		WATCH_YOUR_STEP,     //11
		WAR_BONDS,           //12
		TAG_COLLECTOR,       //13
		AIR_SUPPORT,         //14
		MOW_EM_DOWN,         //15
		SPEC_OPS,            //16
		INTO_THE_FREY,       //17
		OVER_THE_HILL,       //18
		COMING_HOME,         //19
		GATE_CRASHER,        //20
		CHICKEN_KILLER,      //21
		STRENGTH_IN_NUMBERS, //22
		BF_TRIAGE,           //23
		LAZARUS,             //24
		UPDATE01ACHIEVEMENT, //25      Collect all uniforms
        UPDATE02ACHIEVEMENT, //26
        UPDATE03ACHIEVEMENT, //27
        UPDATE04ACHIEVEMENT, //28
        UPDATE05ACHIEVEMENT, //29
	}
	
	private static string[] achievementStringID;
	
	private static AchievementSituation[] achievementQueue = new AchievementSituation[Enum.GetValues(typeof(AchievementType)).Length];
	/// <summary>
	/// Must have at least as many entries as AchievementType has members, because the loops run
	/// over the enum count and index this array.
	/// </summary>
	private static int[] currentNumberCount = new int[30];
	/// <summary>
	/// Threshold for each enum index. For example, index 3 (GRENADIER) needs 50, index 12
	/// (WAR_BONDS) needs 500000, and one-time achievements need 1.
	/// </summary>
	private static readonly int[] maxNumberCount = new int[] {1, 1, 1, 50, 50, 50, 1, 10, 1, 10, 100, 5, 500000, 20, 10, 50, 50, 1, 1, 1, 1, 100, 1, 10, 10, 1, 1, 1, 1, 1}; //how many times required
	
	private static bool isInited = false;
    private static bool canPostAchievements = false;

    /// <summary>
    /// Uses a fixed 60-int layout. Entries 0 to 29 hold each achievement's state as its enum
    /// integer, and entries 30 to 59 hold its count, so GRENADIER's count lands at index 33.
    /// </summary>
    public static int[] GetData()
    {
        int[] data = new int[60];

        for (int i = 0; i < Enum.GetValues(typeof(AchievementType)).Length; i++)
        {
            data[i] = (int)(achievementQueue[i]);
        }

        for (int i = 0; i < Enum.GetValues(typeof(AchievementType)).Length; i++)
        {
            data[i + 30] = currentNumberCount[i];
        }

        return data;
    }

    /// <summary>
    /// Reverses GetData and reads the same layout. Values are copied as given into both arrays.
    /// </summary>
    public static void SetData(int[] newData)
    {
        if (newData.Length != 60)
        {
            Debug.LogError("We got wrong amount of data from SaveSystem");
        }

        for (int i = 0; i < Enum.GetValues(typeof(AchievementType)).Length; i++)
        {
            achievementQueue[i] = (AchievementSituation)(newData[i]);
        }

        for (int i = 0; i < Enum.GetValues(typeof(AchievementType)).Length; i++)
        {
            currentNumberCount[i] = newData[i + 30];
        }        
    }

    /// <summary>
    /// Returns every achievement to LOCKED with a zero count; the identifier table and the posting
    /// flag are left as they are.
    /// </summary>
    public static void ResetData()
    {
        for (int i = 0; i < Enum.GetValues(typeof(AchievementType)).Length; i++)
        {
            achievementQueue[i] = AchievementSituation.LOCKED;
            currentNumberCount[i] = 0;
        }
    }
	
	/// <summary>
	/// Entry i pairs with AchievementType value i; both lookups and finished reports match on these
	/// strings.
	/// </summary>
	private static void InitAchievementStringID()
	{
		achievementStringID = new string[30];
		
		achievementStringID[0] = "com.zalrizo.tinytroopers2.ach1";	
		achievementStringID[1] = "com.zalrizo.tinytroopers2.ach2";	
		achievementStringID[2] = "com.zalrizo.tinytroopers2.ach3";	
		achievementStringID[3] = "com.zalrizo.tinytroopers2.ach4";	
		achievementStringID[4] = "com.zalrizo.tinytroopers2.ach5";	
		achievementStringID[5] = "com.zalrizo.tinytroopers2.ach6";	
		achievementStringID[6] = "com.zalrizo.tinytroopers2.ach7";	
		achievementStringID[7] = "com.zalrizo.tinytroopers2.ach8";	
		achievementStringID[8] = "com.zalrizo.tinytroopers2.ach9";	
		achievementStringID[9] = "com.zalrizo.tinytroopers2.ach10";
		achievementStringID[10] = "com.zalrizo.tinytroopers2.ach11";	
		achievementStringID[11] = "com.zalrizo.tinytroopers2.ach12";	
		achievementStringID[12] = "com.zalrizo.tinytroopers2.ach13";	
		achievementStringID[13] = "com.zalrizo.tinytroopers2.ach14";	
		achievementStringID[14] = "com.zalrizo.tinytroopers2.ach15";	
		achievementStringID[15] = "com.zalrizo.tinytroopers2.ach16";	
		achievementStringID[16] = "com.zalrizo.tinytroopers2.ach17";	
		achievementStringID[17] = "com.zalrizo.tinytroopers2.ach18";	
		achievementStringID[18] = "com.zalrizo.tinytroopers2.ach19";	
		achievementStringID[19] = "com.zalrizo.tinytroopers2.ach20";
		achievementStringID[20] = "com.zalrizo.tinytroopers2.ach21";	
		achievementStringID[21] = "com.zalrizo.tinytroopers2.ach22";	
		achievementStringID[22] = "com.zalrizo.tinytroopers2.ach23";	
		achievementStringID[23] = "com.zalrizo.tinytroopers2.ach24";	
		achievementStringID[24] = "com.zalrizo.tinytroopers2.ach25";
        achievementStringID[25] = "com.zalrizo.tinytroopers2.ach26";
        achievementStringID[26] = "com.zalrizo.tinytroopers2.ach27";
        achievementStringID[27] = "com.zalrizo.tinytroopers2.ach28";
        achievementStringID[28] = "com.zalrizo.tinytroopers2.ach29";
        achievementStringID[29] = "com.zalrizo.tinytroopers2.ach30";
	}
	
	/// <summary>
	/// Init must have run first, because the table is null until then.
	/// </summary>
	private static string GetAchievementRelatedStringID(AchievementType achievement)
	{
		int achievementInteger = (int)(achievement);
		
		return achievementStringID[achievementInteger];
	}
	
	/// <summary>
	/// Only the first call builds the table; later calls return at once.
	/// </summary>
	public static void Init()
	{
		if(isInited)
		{
			return;	
		}
		
		isInited = true;
		
		InitAchievementStringID();
	}
	
	/// <summary>
	/// Turns posting on first, then runs the scan over achievements that were left INQUEUE.
	/// </summary>
	private static void playerAuthenticated()
	{
		Debug.Log(  "playerAuthenticated" );
		
		canPostAchievements = true;  //means gamecenter is ready
		
		HandleAchievementsInQueue();
	}
	
	private static void playerFailedToAuthenticate( string error )
	{
		Debug.Log( "playerFailedToAuthenticate: " + error );
		
		canPostAchievements = false;
	}
	
	private static void playerLoggedOut()
	{
		Debug.Log( "playerLoggedOut" );
		
		canPostAchievements = false;
	}
	
	/// <summary>
	/// Marks every table entry equal to the reported identifier as DONE; an identifier not in the
	/// table changes nothing.
	/// </summary>
	private static void reportAchievementFinished( string identifier )
	{
		Debug.Log( "reportAchievementFinished: " + identifier );
		
		for (int i = 0; i < Enum.GetValues(typeof(AchievementType)).Length; i++)
		{
			if(achievementStringID[i] == identifier)
			{
				achievementQueue[i] = AchievementSituation.DONE; //Set that achievement is done!
			}
		}		
	}
	
	private static void HandleAchievementsInQueue()
	{
		for (int i = 0; i < Enum.GetValues(typeof(AchievementType)).Length; i++)
		{
			if(achievementQueue[i] == AchievementSituation.INQUEUE)
			{
			}
		}
	}
	
	private static void AddAchievementToQueue(AchievementType achievement)
	{
		int achievementInteger = (int)(achievement);
		
		achievementQueue[achievementInteger] = AchievementSituation.INQUEUE;
	}
	
	/// <summary>
	/// Any state other than LOCKED counts as submitted, so an achievement that is still INQUEUE is
	/// not queued again.
	/// </summary>
	private static bool IsAlreadySubmitted(AchievementType achievement)
	{
		int achievementInteger = (int)(achievement);
		
		if(achievementQueue[achievementInteger] == AchievementSituation.LOCKED)
		{
			return false;
		}
		
		return true;
	}	
	
	public static void IncreaseAndCheck(AchievementType achievement)
	{
		IncreaseAndCheck(achievement, 1);	
	}
	
	/// <summary>
	/// Adds only while the count is below the threshold, so the last increase can overshoot it. For
	/// example, GRENADIER at 49 plus 3 becomes 52, passes the &gt;= check and submits. Once the
	/// count is at or past the threshold, later calls skip the add but still reach
	/// SubmitAchievement, which returns early unless the achievement is LOCKED.
	/// </summary>
	public static void IncreaseAndCheck(AchievementType achievement, int increaseAmount)
	{
		Debug.Log("Submit achievement 1: " + achievement + ", " + currentNumberCount[(int)(achievement)] + ", " + maxNumberCount[(int)(achievement)]);
		
		if(currentNumberCount[(int)(achievement)] < maxNumberCount[(int)(achievement)])
		{
			currentNumberCount[(int)(achievement)] += increaseAmount;
			Debug.Log("Submit achievement 2: " + achievement);
		}
		
		if(currentNumberCount[(int)(achievement)] >= maxNumberCount[(int)(achievement)])
		{
			Debug.Log("Submit achievement 3: " + achievement);
			SubmitAchievement(achievement);	
		}
	}	
	
	/// <summary>
    /// Numbers combined as following
    /// 1
    /// 10
    /// 100
    /// 1000
    /// That way we can know which uniforms we have collected.
    /// </summary>
	public static void CheckUniformAchievement(int numberOfUniform)
	{        
        // The stored count for UPDATE01ACHIEVEMENT is treated as a bit mask, with bit n set for
        // uniform n, and numberOfUniform must be 0 to 31. For example, a stored 11 (bits 0, 1 and
        // 3) plus uniform 2 gives 15, four bits, so nothing is submitted. Adding uniform 4 then
        // gives 31, five bits, which passes the > 4 check and submits.
        int numberAsBinary =  currentNumberCount[(int)(AchievementType.UPDATE01ACHIEVEMENT)];
        BitArray bits = ToBinary( numberAsBinary);
        bits.Set( numberOfUniform, true);

        if( CountBitArray( bits) > 4)
        {
            SubmitAchievement( AchievementType.UPDATE01ACHIEVEMENT);
        }

        // The updated mask is stored whether or not the achievement was submitted, so GetData
        // saves it either way.
        currentNumberCount[(int)(AchievementType.UPDATE01ACHIEVEMENT)] = ToNumeral( bits);
	}

    #region Binary conversion
    /// <summary>
    /// Builds a 32-bit BitArray whose bit 0 is the least significant bit of the int.
    /// </summary>
    private static BitArray ToBinary(int numeral)
    {       
        return new BitArray(new int[] { numeral });
    }

    /// <summary>
    /// CopyTo packs the 32 bits back into one int, reversing ToBinary.
    /// </summary>
    private static int ToNumeral(BitArray binary)
    {
        int[] array = new int[1];
        binary.CopyTo(array, 0);

        return array[0];
    }

    private static int CountBitArray(BitArray bitArray)
    {
        int returnValue = 0;

        foreach (var item in bitArray)
        {
            if ((bool)item)
            {
                returnValue++;
            }
        }


        return returnValue;
    }
    #endregion

	/// <summary>
	/// Compares a value held by the caller with the threshold and never changes the stored count.
	/// For example, currentValue 12 against TAG_COLLECTOR's 20 does nothing.
	/// </summary>
	public static void CheckAgainstValue(AchievementType achievement, int currentValue)
	{
		if(currentValue >= maxNumberCount[(int)(achievement)])
		{
			SubmitAchievement(achievement);	
		}
	}
	
	/// <summary>
	/// Steps run in this order: the Init check, then the already-submitted check, then marking
	/// INQUEUE, then the posting check. Because of that order, a LOCKED achievement reached while
	/// posting is unavailable is still saved as INQUEUE.
	/// </summary>
	private static void SubmitAchievement(AchievementType achievement)
	{
		if(!isInited)
		{
			Debug.Log("You tried to submit achievement without INIT!!!");
			return;
		}
		
		string achievementID = GetAchievementRelatedStringID(achievement);
	
		Debug.Log("Submit Gamecenter achievement: " + achievementID);
		
		Debug.Log("submit started");
		
		if(IsAlreadySubmitted(achievement))
		{
			Debug.Log("Already submitted");
			return;	
		}
		
		AddAchievementToQueue(achievement);
		
		if(!canPostAchievements)
		{
			Debug.Log("Can post is FALSE");
			return;
		}

        Debug.Log("submit started part II");
	}
	
	public static void ShowAchievements()
	{
	}
	
	public static void ShowLeaderboards(int zombieLevelNumber)
	{
	}
}
