/*
 * Holds a static table of captain skill levels per specialist type and looks up either one level
 * or the skill ids up to a level. GetSkillID also stores the chosen level in the static
 * currentSkillData for other code to read. MinSpecialistType picks the specialist with the lowest
 * enum value among several, ignoring None.
 */
using UnityEngine;
using System.Collections.Generic;

public class FormationRelation : MonoBehaviour
{
    /// <summary>
    /// Last level chosen by GetSkillID; it is reset to all zeros when the type is not in the table.
    /// </summary>
    public static SkillData currentSkillData=new SkillData(string.Empty, 0, 0, 0, 0, 0, 0,0);

    /// <summary>
    /// Keyed by the ItemName enum's string form. Each array holds levels 1 to 3 in order, with
    /// values in constructor order: name, skill id, speed, damage, health, accuracy, hit ratio, max
    /// bullet.
    /// </summary>
    private static Dictionary<string, SkillData[]> RelationDataNew = new Dictionary<string, SkillData[]>()
    {
    	#region 特种兵专属10
    	{"MedicSoldier",new SkillData[]{
    		new SkillData(string.Empty,6,0,0,0.1f,0,0,0),
    		new SkillData(string.Empty,7,0,0,0.3f,0,0,0),
    		new SkillData(string.Empty,8,0,0.05f,0.6f,0,0,0)
		}},
    	{"GrenadierSoldier",new SkillData[]{
    		new SkillData(string.Empty,0,0,0,0,0.1f,0,0),
    		new SkillData(string.Empty,1,0,0,0,0.3f,0,0),
    		new SkillData(string.Empty,2,0.15f,0,0,0.6f,0,0)
		}},
		{"AirborneSoldier",new SkillData[]{
			new SkillData(string.Empty,3,0.2f,0,0,0,0,0),
			new SkillData(string.Empty,4,0.3f,0,0,0,0,0),
			new SkillData(string.Empty,5,0.5f,0.15f,0,0,0,0)
		}},
		{"MachineGunnerSoldier",new SkillData[]{
			new SkillData(string.Empty,9,0,0,0,0,0,0.2f),
			new SkillData(string.Empty,10,0,0.1f,0,0,0,0.45f),
			new SkillData(string.Empty,11,0,0.2f,0,0,0,0.75f)
		}},
		{"FlamerSoldier",new SkillData[]{
			new SkillData(string.Empty,12,0,0,0,0,0.2f,0),
			new SkillData(string.Empty,13,0.1f,0,0,0,0.45f,0),
			new SkillData(string.Empty,14,0.2f,0,0,0,0.75f,0)
		}},
		{"DeltaForceSoldier",new SkillData[]{
			new SkillData(string.Empty,15,0.2f,0.1f,0,0,0,0.1f),
			new SkillData(string.Empty,16,0.3f,0.25f,0,0,0,0.25f),
			new SkillData(string.Empty,17,0.5f,0.45f,0,0,0,0.45f)
		}},// 三角洲
		{"GatlingGunnerSoldier",new SkillData[]{
			new SkillData(string.Empty,18,0.2f,0.3f,0,0,0,0.2f),
			new SkillData(string.Empty,19,0.3f,0.7f,0,0,0,0.5f),
			new SkillData(string.Empty,20,0.5f,1.2f,0,0,0,0.9f)
		}},//加特林
    	#endregion
    };

    public static SkillData GetSkillData(ItemBase.ItemName specialistA,int amount)
    {
        if (RelationDataNew.ContainsKey(specialistA.ToString()))
        {
           // amount is a 1-based level, so it must be 1 to 3, or the index is out of range.
           return RelationDataNew[specialistA.ToString()][amount - 1];
        }
        else
        {
            Debug.LogError("没有找到对用的key："+specialistA);
            return null;
        }
    }

    public static int[] GetSkillID(ItemBase.ItemName specialistA,int amount)
    {
        // One slot per level up to amount.
        int[] reslut = new int[amount];

        if (RelationDataNew.ContainsKey(specialistA.ToString()))
        {
        	currentSkillData = RelationDataNew[specialistA.ToString()][amount - 1];
        	SkillData[] skillDatas = RelationDataNew[specialistA.ToString()];

            // For example, FlamerSoldier with amount 2 stores level 2 in currentSkillData and
            // returns {12, 13}.
            for (int i = 0; i < skillDatas.Length; i++)
            {
                if (i < amount)
                {
                    reslut[i] = skillDatas[i].SkillId;
                }
            }
        }
        else
        {
        	currentSkillData = new SkillData(string.Empty, 0, 0, 0, 0, 0, 0, 0);
            Debug.LogError("未找到匹配队长类型");
            // Unknown type returns null, unlike the zero-filled currentSkillData set above.
            return null;
        }
        return reslut;
    }

    #region 队长技能

    /// <summary>
    /// 累加列表内小序列号，如果有效的序列号超过1种，就以最小的序列号为准
    /// </summary>
    public ItemBase.ItemName MinSpecialistType(ItemBase.ItemName type1, ItemBase.ItemName type2, ItemBase.ItemName type3)
    {
        return MinSpecialistType(new ItemBase.ItemName[3] { type1, type2, type3 });
    }
    public ItemBase.ItemName MinSpecialistType(ItemBase.ItemName[] types)
    {
        // The first non-None entry seeds the minimum so that None never takes part in the
        // comparison.
        bool firstFiled = false;
        ItemBase.ItemName minIndex = ItemBase.ItemName.None;
        for (int i = 0; i < types.Length; i++)
        {
            if (types[i] != ItemBase.ItemName.None)
            {
                if (!firstFiled)
                {
                    minIndex = types[i];
                    firstFiled = true;
                }
                // For example, if type2 and type3 have underlying values 5 and 3 and type1 is
                // None, type3 is returned; all None returns None.
                if ((int)types[i] < (int)minIndex)
                {
                    minIndex = types[i];
                }
            }
        }
        return minIndex;
    }
    #endregion
}

public class SkillData
{
    public string SpecialistName;
    public int SkillId;
    public float Speed;
    public float Damage;
    public float Health;
    public float Accuracy;
    public float HitRatio;
    public float MaxBullet;
    public SkillData(string name,int skillId,float speed,float damage,float hp,float accuracy,float hitratio,float maxbullet)
    {
        SpecialistName = name;
        SkillId = skillId;
        Speed = speed;
        Damage = damage;
        Health = hp;
        Accuracy = accuracy;
        HitRatio = hitratio;
        MaxBullet = maxbullet;
    }
}
