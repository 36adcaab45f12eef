using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Soldier storage. We don't need a common soldier script, so static class is used to prevent that.
/// </summary>
public static class SoldierStorage
{
    /// <summary>
    /// Struct aim is the holding the data, that is not more instance specific.
    /// </summary>
    [System.Serializable]
    public struct SoldierData
    {
        /// <summary>
        /// SoldierData is a struct, so reading it from a List yields a copy, and a change must be
        /// written back by index. Elements of the activeSoldiers array can be changed in place.
        /// </summary>
        public int id;
        public bool isDead;
        public string name;
        public float xp;
        public int shootingRound;
        public float shootingCooldown;
        public float hp;
        public int killCount;
        public int faceId;
    }
    /// <summary>
    /// Enum of soldier ranks.
    /// </summary>
    public enum SoldierRanks
    {
        /// <summary>
        /// Ranks run from lowest to highest with General last. GetRank brackets and stepping a rank
        /// by + 1 depend on this order.
        /// </summary>
        Rookie,
        Private,
        Corporal,
        Sergeant,
        Lieutenant,
        Captain,
        Major,
        Colonel,
        General,
    }
    /// <summary>
    /// Specialist type and whether it is alive.
    /// </summary>
    public struct SpecialistData
    {
        public PlayerPurchasedStuff.ItemType type;
        public bool alive;
    }
    /// <summary>
    /// Xp types for granding xp's to soldiers
    /// </summary>
    public enum XPType
    {
        None,
        Enemy,
        SpecialEnemy,
        Barrack,
        Tower,
        Bunker,
        RadioTower,
        LightVehicle,
        HeavyVehicle,
        LevelEnd,
        Missiles,
        EnemyRookie,
        EnemyGeneral,
        EnemyJuggernaut,
        EnemySuicide,
        EnemySniper,
        Radar,
        Oiltank,
        EnemyGrenadier,
        EnemyFlamer,
        NuclearMissile,
        BTR,
        Van,
        Mig,
        TrainContainer,
        ChemicalContainer,
        EnemyGatlingGunner,
        SuperiorEnemy
    }
    /// <summary>
    /// Array of active soldiers, that will transferred into global soldier list, when there is an evacuation.
    /// Active Soldiers -> LivingSoldiers
    /// Active Soldiers -> DeadSoldiers
    /// </summary>
    public static SoldierData[] activeSoldiers;
    /// <summary>
    /// Soldiers that are alive.
    /// </summary>
    private static List<SoldierData> livingSoldiers = new List<SoldierData>(256); // pre-allocate memory

    /// <summary>
    /// Soldiers that dead.
    /// </summary>
    private static List<SoldierData> deadSoldiers = new List<SoldierData>(256); // pre-allocate memory

    /// <summary>
    /// One slot per specialist type. ResetSpecialists fills indices 0 to 6, so the size must stay
    /// 7.
    /// </summary>
    public static SpecialistData[] specialistData = new SpecialistData[7];

    /// <summary>
    /// After this much of XP, the soldier gets promoted.
    /// </summary>
    public static float privateXP = 2000f;
    /// <summary>
    /// Thresholds must rise strictly so GetRank's brackets meet without gaps. Example: 12000 xp is
    /// Sergeant, 19999 is still Sergeant, 20000 is Lieutenant. These are mutable statics, so a
    /// change affects every later rank lookup.
    /// </summary>
    public static float corporalXP = 6000f;
    public static float sergeantXP = 12000f;
    public static float lieutenantXP = 20000f;
    public static float captainXP = 35000f;
    public static float majorXP = 60000f;
    public static float colonelXP = 90000f;
    public static float generalXP = 125000f;

    #region Struct Ranks
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// Rookie, when there is not an inherited soldier (general data to rookie rank).
    /// </summary>
    private struct RookieData
    {
        /// <summary>
        /// Base hp rises by 3 per rank, from Rookie 30 to General 54.
        /// </summary>
        public const float hp = 30f;
    }
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// Private, when there is not an inherited soldier (general data to private rank).
    /// </summary>
    private struct PrivateData
    {
        public const float hp = 33f;
    }
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// Corporal, when there is not an inherited soldier (general data to corporal rank).
    /// </summary>
    private struct CorporalData
    {
        public const float hp = 36f;
    }
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// Sergeant, when there is not an inherited soldier (general data to sergeant rank).
    /// </summary>
    private struct SergeantData
    {
        public const float hp = 39f;
    }
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// Lieutenant, when there is not an inherited soldier (general data to lieutenant rank).
    /// </summary>
    private struct LieutenantData
    {
        public const float hp = 42f;
    }
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// Captain, when there is not an inherited soldier (general data to captain rank).
    /// </summary>
    private struct CaptainData
    {
        public const float hp = 45f;
    }
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// Major, when there is not an inherited soldier (general data to major rank).
    /// </summary>
    private struct MajorData
    {
        public const float hp = 48f;
    }
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// Colonel, when there is not an inherited soldier (general data to colonel rank).
    /// </summary>
    private struct ColonelData
    {
        public const float hp = 51f;
    }
    /// <summary>
    /// Soldier datas below are only allocated when the general data is asked from 
    /// General, when there is not an inherited soldier (general data to general rank).
    /// </summary>
    private struct GeneralData
    {
        public const float hp = 54f;
    }
    #endregion
    /// <summary>
    /// Gets the total soldier count.
    /// </summary>
    /// <returns>The total soldier count.</returns>
    public static int GetTotalSoldierCount()
    {
        // Throws while activeSoldiers is still null; it is non-null once assigned or after
        // EmptyActiveSoldiers. Purchased specialist counts are added on top of the active
        // soldiers.
        return activeSoldiers.Length + 
               PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce) +
               PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner) +
               PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic) +
               PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne) +
               PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier) +
               PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.flamer) +
               PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.gatlingGunner);
    }
    #region Soldier Getter/Setter Methods
    /// <summary>
    /// Gets the living soldier list.
    /// </summary>
    /// <returns>The living soldier list.</returns>
    public static List<SoldierData> GetLivingSoldierList()
    {
        // Hands out the stored list itself, so a caller's additions and removals change storage.
        // The array getters return separate arrays.
        return livingSoldiers;
    }
    /// <summary>
    /// Gets the living soldier array.
    /// </summary>
    /// <returns>The living soldier array.</returns>
    public static SoldierData[] GetLivingSoldierArray()
    {
        return livingSoldiers.ToArray();
    }
    /// <summary>
    /// Gets the dead soldier list.
    /// </summary>
    /// <returns>The dead soldier list.</returns>
    public static List<SoldierData> GetDeadSoldierList()
    {
        return deadSoldiers;
    }
    /// <summary>
    /// Gets the dead soldier array.
    /// </summary>
    /// <returns>The dead soldier array.</returns>
    public static SoldierData[] GetDeadSoldierArray()
    {
        return deadSoldiers.ToArray();
    }
    /// <summary>
    /// Sets the living soldier list.
    /// </summary>
    /// <param name="soldiers">Soldiers.</param>
    public static void SetLivingSoldierList(List<SoldierData> soldiers)
    {
        // Keeps the caller's list, not a copy, so later edits on either side are shared.
        livingSoldiers = soldiers;
    }
    /// <summary>
    /// Sets the living soldier list via array.
    /// </summary>
    /// <param name="soldiersArray">Soldiers array.</param>
    public static void SetLivingSoldierListViaArray(SoldierData[] soldiersArray)
    {
        // A null array throws here because the List constructor rejects null.
        livingSoldiers = new List<SoldierData>(soldiersArray);
    }
    /// <summary>
    /// Sets the dead soldier list.
    /// </summary>
    /// <param name="soldiers">Soldiers.</param>
    public static void SetDeadSoldierList(List<SoldierData> soldiers)
    {
        deadSoldiers = soldiers;
    }
    /// <summary>
    /// Sets the dead soldier list via array.
    /// </summary>
    /// <param name="soldiersArray">Soldiers array.</param>
    public static void SetDeadSoldierListViaArray(SoldierData[] soldiersArray)
    {
        deadSoldiers = new List<SoldierData>(soldiersArray);
    }
    /// <summary>
    /// Kills the active soldier.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void KillActiveSoldier(int id)
    {
        if (activeSoldiers != null && activeSoldiers.Length > 0)
        {
            for (int index = 0; index < activeSoldiers.Length; index++)
            {
                // A negative id never matches, so nothing is marked. The loop stops at the first
                // match, which relies on ids being unique among active soldiers.
                if (id >= 0)
                {
                    if (activeSoldiers[index].id == id)
                    {
                        activeSoldiers[index].isDead = true;
                        break; // id is unique no need to search
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds the kill to soldier.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void AddKillToSoldier(int id)
    {
        if (activeSoldiers != null && activeSoldiers.Length > 0)
        {
            for (int index = 0; index < activeSoldiers.Length; index++)
            {
                if (id >= 0)
                {
                    if (activeSoldiers[index].id == id)
                    {
                        activeSoldiers[index].killCount++;
                        break; // id is unique no need to search
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds the xp to active soldiers.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public static void AddXPToActiveSoldiers(float amount)
    {
        // changed NOT to give xp in training
        if (LevelStatics.gameMode == GameSettings.GameMode.Mission && MenuProperties.isSingleMission == false && MenuProperties.isNextMissionTutorial == false && activeSoldiers != null && activeSoldiers.Length > 0)
        {
            // XP goes only to active soldiers not marked dead, and only in mission mode outside
            // single missions and the tutorial.
            for (int index = 0; index < activeSoldiers.Length; index++)
            {
                if (activeSoldiers[index].isDead == false)
                {
                    activeSoldiers[index].xp += amount;
                }
            }
        }
    }
    /// <summary>
    /// Adds the living soldier.
    /// </summary>
    /// <param name="soldier">Soldier.</param>
    public static void AddLivingSoldier(SoldierData soldier)
    {
        livingSoldiers.Add(soldier);
    }
    /// <summary>
    /// Adds the dead soldier.
    /// </summary>
    /// <param name="soldier">Soldier.</param>
    public static void AddDeadSoldier(SoldierData soldier)
    {
        deadSoldiers.Add(soldier);
    }
    /// <summary>
    /// When pop back, the highest experienced living soldier will be sent back to element list
    /// </summary>
    /// <returns>The living soldier.</returns>
    public static SoldierData GetLivingSoldier()
    {
        SoldierData soldier = new SoldierData();

        // An empty list returns a default SoldierData (id 0, xp 0) and removes nothing.
        if (livingSoldiers.Count > 0)
        {
            int index = 0;

            // get the highest experienced living soldier
            for (int i = 0; i < livingSoldiers.Count; i++)
            {
                // Using <= makes ties go to the later entry. Example: xp 500, 800, 800 selects
                // index 2.
                if (soldier.xp <= livingSoldiers[i].xp)
                {
                    soldier = livingSoldiers[i];
                    index = i;
                }
            }

            livingSoldiers.RemoveAt(index);
        }

        return soldier;
    }

    /// <summary>
    /// Resurrects the evacuated soldier.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void ResurrectEvacuatedSoldier(int id)
    {
        for (int index = 0; index < deadSoldiers.Count; index++)
        {
            if (deadSoldiers[index].id == id)
            {
                // The list hands out a copy, so isDead is cleared on that copy, and the copy is
                // what moves to the living list.
                SoldierData deadSoldier = deadSoldiers[index];
                deadSoldier.isDead = false;

                AddLivingSoldier(deadSoldier);
                deadSoldiers.RemoveAt(index);
            }
        }
    }
    /// <summary>
    /// Moves the active soldiers to living.
    /// </summary>
    public static void MoveActiveSoldiersToLiving()
    {
        if (activeSoldiers == null)
		{
			return;
		}

        // Walks from last to first, so soldiers are appended to the living and dead lists in
        // reverse active order, each with hp reset from its xp. A null array returns early and
        // leaves specialists as they are.
        for (int index = activeSoldiers.Length - 1; index >= 0; index--)
        {
			if (activeSoldiers[index].isDead == false)
            {
                AddLivingSoldier(SetDataValuesRelatedToRank(ref activeSoldiers[index]));
            }
            else
            {
                AddDeadSoldier(SetDataValuesRelatedToRank(ref activeSoldiers[index]));
            }
        }

        // Runs after both lists are filled; it also marks every specialist alive again.
        EmptyActiveSoldiers();
    }
    /// <summary>
    /// Sets the promotions if needed.
    /// </summary>
    public static void SetPromotionsIfNeeded()
    {
        if (activeSoldiers != null)
        {
            for (int index = 0; index < activeSoldiers.Length; index++)
            {
                // Lifts any soldier below the recruit level's threshold up to it and updates hp.
                // Example: a recruit level of Sergeant lifts 5000 xp to 12000 with hp 39. Dead
                // soldiers are not touched.
                if (activeSoldiers[index].xp < GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel()))
                {
                    activeSoldiers[index].xp = GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
                    SetDataValuesRelatedToRank(ref activeSoldiers[index]);
                }
            }
        }

        if (livingSoldiers != null)
        {
            SoldierData livingSoldier;
            for (int index = 0; index < livingSoldiers.Count; index++)
            {
                if (livingSoldiers[index].xp < GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel()))
                {
                    // Read, change, then write back, since the list indexer returns a copy.
                    livingSoldier = livingSoldiers[index];
                    livingSoldier.xp = GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
                    SetDataValuesRelatedToRank(ref livingSoldier);
                    livingSoldiers[index] = livingSoldier;
                }
            }
        }
    }
    /// <summary>
    /// Resets the specialists.
    /// </summary>
    public static void ResetSpecialists()
    {
        specialistData[0].type = PlayerPurchasedStuff.ItemType.deltaForce;
        specialistData[1].type = PlayerPurchasedStuff.ItemType.machineGunner;
        specialistData[2].type = PlayerPurchasedStuff.ItemType.medic;
        specialistData[3].type = PlayerPurchasedStuff.ItemType.airborne;
        specialistData[4].type = PlayerPurchasedStuff.ItemType.grenadier;
        specialistData[5].type = PlayerPurchasedStuff.ItemType.flamer;
        specialistData[6].type = PlayerPurchasedStuff.ItemType.gatlingGunner;


        for (int specialistIndex = 0; specialistIndex < specialistData.Length; specialistIndex++)
        {
            specialistData[specialistIndex].alive = true;
        }
    }
    /// <summary>
    /// Empties the active soldiers. CALL THIS WIISELY
    /// </summary>
    public static void EmptyActiveSoldiers()
    {
        // An empty array rather than null, so callers that use Length keep working.
        activeSoldiers = new SoldierData[0];

        ResetSpecialists();
    }
    /// <summary>
    /// Gets the living soldier count.
    /// </summary>
    /// <returns>The living soldier count.</returns>
    public static int GetLivingSoldierCount()
    {
        return livingSoldiers.Count;
    }
    public static int GetRectruitedSoldierCount()
    {
        if (activeSoldiers != null)
        {
            // A null active array counts as zero soldiers.
            return livingSoldiers.Count + deadSoldiers.Count + activeSoldiers.Length;
        }
        else
        {
            return livingSoldiers.Count + deadSoldiers.Count;
        }
    }
    #endregion
    /// <summary>
    /// Gets the top soldiers.
    /// </summary>
    /// <returns>The top soldiers.</returns>
    /// <param name="count">Count.</param>
    public static SoldierData[] GetTopSoldiers(int count)
    {
        SoldierData[] soldiers = new SoldierData[livingSoldiers.Count + deadSoldiers.Count];
        int index = 0;

        for (int soldierIndex = 0; soldierIndex < livingSoldiers.Count; soldierIndex++)
        {
            soldiers[index] = livingSoldiers[soldierIndex];
            index++;
        }

        for (int soldierIndex = 0; soldierIndex < deadSoldiers.Count; soldierIndex++)
        {
            soldiers[index] = deadSoldiers[soldierIndex];
            index++;
        }

        // Sorts ascending by kill count; the copy loop below reads from the end to get the highest
        // first. The order among equal kill counts is not guaranteed.
        System.Array.Sort(soldiers, delegate(SoldierData soldier1, SoldierData soldier2) { return (soldier1.killCount.CompareTo(soldier2.killCount)); }); // back to front sort

        SoldierData[] returnSoldiers = new SoldierData[count];

        // A count above the total shrinks the result to all soldiers. Example: kills 3, 9, 5 with
        // count 2 give 9 then 5; with count 5 they give 9, 5, 3. A negative count throws when the
        // array is created.
        if (livingSoldiers.Count + deadSoldiers.Count < count)
        {
            returnSoldiers = new SoldierData[livingSoldiers.Count + deadSoldiers.Count];
        }

        for (int returnSoldierIndex = 0; returnSoldierIndex < returnSoldiers.Length; returnSoldierIndex++)
        {	
            returnSoldiers[returnSoldierIndex] = soldiers[soldiers.Length - 1 - returnSoldierIndex];
        }

        return returnSoldiers;
    }
    /// <summary>
    /// Gets the rank.
    /// </summary>
    /// <returns>The rank.</returns>
    /// <param name="xp">Xp.</param>
    public static SoldierRanks GetRank(float xp)
    {
        // A threshold value belongs to the higher rank: 1999 xp is Rookie, 2000 is Private.
        if (xp < SoldierStorage.privateXP)
            return SoldierRanks.Rookie;
        else if (xp >= SoldierStorage.privateXP && xp < SoldierStorage.corporalXP)
            return SoldierRanks.Private;
        else if (xp >= SoldierStorage.corporalXP && xp < SoldierStorage.sergeantXP)
            return SoldierRanks.Corporal;
        else if (xp >= SoldierStorage.sergeantXP && xp < SoldierStorage.lieutenantXP)
            return SoldierRanks.Sergeant;
        else if (xp >= SoldierStorage.lieutenantXP && xp < SoldierStorage.captainXP)
            return SoldierRanks.Lieutenant;
        else if (xp >= SoldierStorage.captainXP && xp < SoldierStorage.majorXP)
            return SoldierRanks.Captain;
        else if (xp >= SoldierStorage.majorXP && xp < SoldierStorage.colonelXP)
            return SoldierRanks.Major;
        else if (xp >= SoldierStorage.colonelXP && xp < SoldierStorage.generalXP)
            return SoldierRanks.Colonel;
        else if (xp >= SoldierStorage.generalXP)
            return SoldierRanks.General;

        // Reached only when xp is NaN, since every comparison then fails.
        return SoldierRanks.Rookie;
    }

    public static float GetRankXPValue(SoldierRanks soldierRank)
    {
        // Inverse of GetRank: returns the lowest xp of each rank, with Rookie at 0.
        switch (soldierRank)
        {
            case SoldierRanks.Rookie:
                return 0f;
            case SoldierRanks.Private:
                return SoldierStorage.privateXP; 
            case SoldierRanks.Corporal:
                return SoldierStorage.corporalXP; 
            case SoldierRanks.Sergeant:
                return SoldierStorage.sergeantXP; 
            case SoldierRanks.Lieutenant:
                return SoldierStorage.lieutenantXP; 
            case SoldierRanks.Captain:
                return SoldierStorage.captainXP; 
            case SoldierRanks.Major:
                return SoldierStorage.majorXP;
            case SoldierRanks.Colonel:
                return SoldierStorage.colonelXP; 
            case SoldierRanks.General:
                return SoldierStorage.generalXP; 
            default:
                return 0f;
        }
    }
    /// <summary>
    /// Sets the data values for added soldiers, if soldiers are added as initializer istance. Soldiers are added only during the game, so
    /// this class is not instance.
    /// </summary>
    /// <param name="soldierData">Soldier datas.</param>
    /// <returns>The data values related to rank.</returns>
    public static SoldierData SetDataValuesRelatedToRank(ref SoldierData soldierData)
    {
        // Uses the same brackets as GetRank. Changes soldierData in place through ref and also
        // returns it, so callers can pass the result straight to a list. A NaN xp leaves hp
        // unchanged.
        if (soldierData.xp < SoldierStorage.privateXP)
        {
            SetDataValues(ref soldierData, RookieData.hp);
        }
        else if (soldierData.xp >= SoldierStorage.privateXP && soldierData.xp < SoldierStorage.corporalXP)
        {
            SetDataValues(ref soldierData, PrivateData.hp);
        }
        else if (soldierData.xp >= SoldierStorage.corporalXP && soldierData.xp < SoldierStorage.sergeantXP)
        {
            SetDataValues(ref soldierData, CorporalData.hp);
        }
        else if (soldierData.xp >= SoldierStorage.sergeantXP && soldierData.xp < SoldierStorage.lieutenantXP)
        {
            SetDataValues(ref soldierData, SergeantData.hp);
        }
        else if (soldierData.xp >= SoldierStorage.lieutenantXP && soldierData.xp < SoldierStorage.captainXP)
        {
            SetDataValues(ref soldierData, LieutenantData.hp);
        }
        else if (soldierData.xp >= SoldierStorage.captainXP && soldierData.xp < SoldierStorage.majorXP)
        {
            SetDataValues(ref soldierData, CaptainData.hp);
        }
        else if (soldierData.xp >= SoldierStorage.majorXP && soldierData.xp < SoldierStorage.colonelXP)
        {
            SetDataValues(ref soldierData, MajorData.hp);
        }
        else if (soldierData.xp >= SoldierStorage.colonelXP && soldierData.xp < SoldierStorage.generalXP)
        {
            SetDataValues(ref soldierData, ColonelData.hp);
        }
        else if (soldierData.xp >= SoldierStorage.generalXP)
        {
            SetDataValues(ref soldierData, GeneralData.hp);
        }

        return soldierData;
    }
    /// <summary>
    /// Sets the data values.
    /// </summary>
    /// <param name="soldierData">Soldier data.</param>
    /// <param name="shootingRound">Shooting round.</param>
    /// <param name="shootingCooldown">Shooting cooldown.</param>
    /// <param name="hp">Hp.</param>
    private static void SetDataValues(ref SoldierData soldierData, int shootingRound, float shootingCooldown, float hp)
    {
        soldierData.shootingRound = shootingRound;
        soldierData.shootingCooldown = shootingCooldown;
        soldierData.hp = hp;
    }
    /// <summary>
    /// Sets the data values. (Regarding to newer version that does not need round and cooldown)
    /// </summary>
    /// <param name="soldierData">Soldier data.</param>
    /// <param name="hp">Hp.</param>
    private static void SetDataValues(ref SoldierData soldierData, float hp)
    {
        soldierData.hp = hp;
    }
    /// <summary>
    /// Whether the hp values related to stars are filled.
    /// </summary>
    private static bool isHpRelatedToStarsSet = false;
    private static Dictionary<string, float[]> hpRelatedToStars = new Dictionary<string, float[]>();
    /// <summary>
    /// Gets the level of the hp increase related to stars.
    /// </summary>
    /// <returns>The hp increase related to stars.</returns>
    public static float GetHpIncreaseRelatedToStars(string rankOrSpecialist, int stars)
    {
        // Both tables are filled once on the first call and never rebuilt.
        if (isHpRelatedToStarsSet == false)
        {
            isHpRelatedToStarsSet = true;
            // Keys are exact and case-sensitive: rank names match SoldierRanks, and specialists
            // are lower case with underscores. Each array is indexed by stars - 1 for 1 to 3
            // stars.
            hpRelatedToStars.Add("Rookie", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("Private", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("Corporal", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("Sergeant", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("Lieutenant", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("Captain", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("Major", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("Colonel", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("General", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("medic", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("machine_gunner", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("delta_force", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("paratrooper", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("airborne", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("grenadier", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("flamer", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("gatling_gunner", new float[] { 2f, 0f, -2f });
            hpRelatedToStars.Add("SoldierTechnical", new float[] { 0, 0, 0 }); // zeros are needed or crash!
        }
        if (isHpRelatedToLevelSet == false)
        {
            resetHpRelatedToLevel();
        }

        // An unknown name gives 0 before any level lookup.
        if (!hpRelatedToStars.ContainsKey(rankOrSpecialist))
        {
            return 0f;
        }

        float[] hpRelatedToStarValues = hpRelatedToStars[rankOrSpecialist];
        float hpRelatedToLevel = 0f;
        // Level and star count share one key, level * 10 + stars. Stars must stay below 10 or keys
        // of neighbouring levels collide. Example: level 4 with 2 stars gives key 42.
        int key = MenuProperties.nextLevel * 10 + stars;

        if (SoldierStorage.hpRelatedToLevel.ContainsKey(key))
        {
            hpRelatedToLevel = SoldierStorage.hpRelatedToLevel[key];
        }

        // Only 1 to 3 stars yield a bonus. Example: 1 star gives 2 times the multiplier plus the
        // level entry. 0 or 4 stars give 0 and drop the level entry as well.
        if (stars > 0 && stars < (hpRelatedToStarValues.Length + 1))
        {
            return hpRelatedToStarValues[stars - 1] * GameSettings.enemyBulletHitForceValueForStarsRelatedHPToSoldier + hpRelatedToLevel;
        }

        return 0f;
    }
    /// <summary>
    /// This is set hp related to level polled from enemy data in game settings..
    /// </summary>
    private static bool isHpRelatedToLevelSet = false;
    private static Dictionary<int, float> hpRelatedToLevel = new Dictionary<int, float>();

    /// <summary>
    /// Resets the hp related to level.
    /// </summary>
    public static void resetHpRelatedToLevel()
    {
        // Set first, so later calls to GetHpIncreaseRelatedToStars skip this. The dictionary is
        // not cleared, so a repeat call only adds keys not already present.
        isHpRelatedToLevelSet = true;

        // the ones that are not given means 0
        string[] enemyLevelXp = GameSettings.hpRelatedToLevel.Split('|');
        int enemyLevelXpLength = enemyLevelXp.Length;
        int levelStars = 0;
        float hpPerStarLevel = 0f;

        for (int levelIndex = 0; levelIndex < enemyLevelXpLength; levelIndex++)
        {
            try
            {
                // Expected format is "key#hp" entries separated by '|', with the key matching
                // level * 10 + stars. Entries without exactly two parts are ignored, unparsable
                // numbers are dropped by the catch, and for a duplicate key the first entry wins.
                string[] hpStarLevel = enemyLevelXp[levelIndex].Split('#');

                if (hpStarLevel.Length == 2)
                {
                    levelStars = int.Parse(hpStarLevel[0]);
                    // float.Parse follows the current culture's decimal separator.
                    hpPerStarLevel = float.Parse(hpStarLevel[1]);

                    if (!SoldierStorage.hpRelatedToLevel.ContainsKey(levelStars))
                    {
                        SoldierStorage.hpRelatedToLevel.Add(levelStars, hpPerStarLevel);
                    }
                }
            }
            catch
            {

            }
        }
    }
    // Debug output of soldier data
    public static void PrintDeadSoldiers()
    {
        for (int index = 0; index < deadSoldiers.Count; index++)
        {
            Debug.Log(index + ": " + deadSoldiers[index].name);
        }
    }
    public static void PrintAllSoldiers()
    {
        Debug.Log("Living:");
        for (int index1 = 0; index1 < livingSoldiers.Count; index1++)
        {
            Debug.Log(index1 + ": " + livingSoldiers[index1].name + ", faceId: " + livingSoldiers[index1].faceId);
        }

        Debug.Log("Active:");
        // Throws if activeSoldiers is null.
        for (int index2 = 0; index2 < activeSoldiers.Length; index2++)
        {
            Debug.Log(index2 + ": " + activeSoldiers[index2].name + ", faceId: " + activeSoldiers[index2].faceId);
        }

        Debug.Log("Dead:");
        for (int index3 = 0; index3 < deadSoldiers.Count; index3++)
        {
            Debug.Log(index3 + ": " + deadSoldiers[index3].name + ", faceId: " + deadSoldiers[index3].faceId);
        }
    }
    /// <summary>
    /// Gets the general data.
    /// </summary>
    /// <param name="shootingRound">Shooting round.</param>
    /// <param name="shootingCooldown">Shooting cooldown.</param>
    /// <param name="hp">Hp.</param>
    public static void GetGeneralData(ref float shootingRound, ref float shootingCooldown, ref float hp)
    {
        // Only hp is written; the other ref arguments keep their values.
        hp = GeneralData.hp;
    }
    /// <summary>
    /// Gets the general data.
    /// </summary>
    /// <param name="shootingRound">Shooting round.</param>
    /// <param name="hp">Hp.</param>
    public static void GetGeneralData(ref float shootingRound, ref float hp)
    {
        hp = GeneralData.hp;
    }
}
