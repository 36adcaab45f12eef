/*
 * Runs the upgrade screen's stat rows for seven upgrade types. Init finds each row's Itemcontrol
 * by object name and caches its current-value text, next-value text, progress bar and max-level
 * effect in static dictionaries, then fills them from the level tables and the levels
 * PlayerUpgrades reports. After a purchase, callers use updateItemData or updataItemToTop, which
 * animate that row's bar with an iTween value tween on this object. The tween's completion
 * callback rereads the levels and refreshes every row. The static helpers depend on Awake and
 * Start of one instance having run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradeControl : MonoBehaviour
{
    //iTween 运行的对象
    public static GameObject itweenGo;
    /// <summary>
    /// Set in the Inspector and copied into the static equipprice in Awake, so the static
    /// Setequiptotoptext can reach it.
    /// </summary>
    public GameObject equiptotoptext;
    public static GameObject dianliu_prefab;

    private static GameObject equipprice;

    /// <summary>
    /// These are display values per level: index 0 is level 0 and index 5 the top level, so the
    /// valid levels are 0 to 5.
    /// </summary>
    static string[] shanghaizhi = { "50", "60", "70", "80", "90", "100" };
    static string[] mingzhonglv = { "20%", "40%", "50%", "60%", "80%", "99%" };
    static string[] danliang = { "6", "8", "10", "12", "14", "16" };
    static string[] shecheng = { "50m", "70m", "90m", "110m", "130m", "150m" };
    static string[] fangyu = { "10", "20", "30", "50", "70", "80" };
    static string[] chushidengji = { "新兵", "二等兵", "下士", "中士", "中尉", "上尉" };
    static string[] yidongshudu = { "10", "15", "20", "25", "30", "35" };

    static string PlayerPrefab_shanghaizhiLevel = "PlayerPrefab_shanghaizhiLevel";
    static string PlayerPrefab_mingzhonglv = "PlayerPrefab_mingzhonglv";
    static string PlayerPrefab_danliang = "PlayerPrefab_danliang";
    static string PlayerPrefab_shecheng = "PlayerPrefab_shecheng";
    static string PlayerPrefab_fangyu = "PlayerPrefab_fangyu";
    static string PlayerPrefab_yidongshudu = "PlayerPrefab_yidongshudu";
    static string PlayerPrefab_chushidengji = "PlayerPrefab_chushidengji";

    /// <summary>
    /// Static lookups keyed by upgrade type and filled in Init. Each filler clears its dictionary
    /// first, so a reload of the scene does not make Add throw on a duplicate key.
    /// </summary>
    public static Dictionary<PlayerUpgrades.Type, SpriteText> allCurrData = new Dictionary<PlayerUpgrades.Type, SpriteText>();
    public static Dictionary<PlayerUpgrades.Type, SpriteText> allTarData = new Dictionary<PlayerUpgrades.Type, SpriteText>();
    public static Dictionary<PlayerUpgrades.Type, UIProgressBar> allProgressBar = new Dictionary<PlayerUpgrades.Type, UIProgressBar>();
    public static Dictionary<PlayerUpgrades.Type, GameObject> allProgressShanDian = new Dictionary<PlayerUpgrades.Type, GameObject>();
    /// <summary>
    /// Levels cached by GetSaveData; the bars and texts read these rather than asking
    /// PlayerUpgrades each time.
    /// </summary>
    public static Dictionary<PlayerUpgrades.Type, int> ItemLevel = new Dictionary<PlayerUpgrades.Type, int>();
    public static Dictionary<PlayerUpgrades.Type, string[]> dataTable = new Dictionary<PlayerUpgrades.Type, string[]>();

    /// <summary>
    /// The type whose bar the running tween moves. The iTween callbacks read it, so only one bar
    /// animates at a time.
    /// </summary>
    private static PlayerUpgrades.Type itweenAinProgerssbar = PlayerUpgrades.Type.Barrel;
    
    /// <summary>
    /// Set to 0 by updateItemData and to 1 by updataItemToTop.
    /// </summary>
    private static int ItemUpdataMode = 0;

    void Awake()
    {
        equipprice = equiptotoptext;
        // Parses the stored price string into EquipmentTopBuy.EquipPrice, which Setequiptotoptext
        // indexes by type.
        EquipmentTopBuy.AnalyPriceString(PlayerPrefs.GetString("EquipmentPrice"));
        this.Init();
    }

    private void Start()
    {
        // itweenGo is set here, after Awake, so ItweenMoveProgressbar can only be used once Start
        // has run.
        dianliu_prefab = Resources.Load("shandian1") as GameObject;
               itweenGo = this.gameObject;
    }

    private void Init()
    {
        // Order matters: dataTable must exist before any show call, and GetSaveData takes its
        // types from allCurrData's keys, so the row lookups must come first.
        GetdataTable();
        GetAllCurrData();
        GetAllTarData();
        GetAllProgressbar();
        GetALLShandian();
        GetSaveData();
        showAllCurrData();
        showAllProgressbar();
        showTarItemInfo(PlayerUpgrades.Type.Barrel);
    }

    public static void Setequiptotoptext(PlayerUpgrades.Type PT)
    {
     // Needs Awake to have set equipprice; shows the price stored for the given type.
     equipprice .GetComponent<SpriteText>().Text =(EquipmentTopBuy.EquipPrice[PT]);
    }


    void GetAllCurrData()
    {
        allCurrData.Clear();
         // Each row is found by its GameObject name. If a row is missing from the scene, Find
         // returns null and this line throws.
         allCurrData.Add(PlayerUpgrades.Type.Barrel, GameObject.Find("shanghaizhi").GetComponent<Itemcontrol>().CurrData.GetComponent<SpriteText>());
         allCurrData.Add(PlayerUpgrades.Type.Scope, GameObject.Find("mingzhonglv").GetComponent<Itemcontrol>().CurrData.GetComponent<SpriteText>());
         allCurrData.Add(PlayerUpgrades.Type.Magazine, GameObject.Find("danliang").GetComponent<Itemcontrol>().CurrData.GetComponent<SpriteText>());
         allCurrData.Add(PlayerUpgrades.Type.Muzzle, GameObject.Find("shecheng").GetComponent<Itemcontrol>().CurrData.GetComponent<SpriteText>());
         allCurrData.Add(PlayerUpgrades.Type.Armor, GameObject.Find("fangyu").GetComponent<Itemcontrol>().CurrData.GetComponent<SpriteText>());
         allCurrData.Add(PlayerUpgrades.Type.Rank, GameObject.Find("chushidengji").GetComponent<Itemcontrol>().CurrData.GetComponent<SpriteText>());
         allCurrData.Add(PlayerUpgrades.Type.Boots, GameObject.Find("yidongsudu").GetComponent<Itemcontrol>().CurrData.GetComponent<SpriteText>());
}

    void GetAllTarData()
    {
        allTarData.Clear();
        allTarData.Add(PlayerUpgrades.Type.Barrel, GameObject.Find("shanghaizhi").GetComponent<Itemcontrol>().TarData.GetComponent<SpriteText>());
        allTarData.Add(PlayerUpgrades.Type.Scope, GameObject.Find("mingzhonglv").GetComponent<Itemcontrol>().TarData.GetComponent<SpriteText>());
        allTarData.Add(PlayerUpgrades.Type.Magazine, GameObject.Find("danliang").GetComponent<Itemcontrol>().TarData.GetComponent<SpriteText>());
        allTarData.Add(PlayerUpgrades.Type.Muzzle, GameObject.Find("shecheng").GetComponent<Itemcontrol>().TarData.GetComponent<SpriteText>());
        allTarData.Add(PlayerUpgrades.Type.Armor, GameObject.Find("fangyu").GetComponent<Itemcontrol>().TarData.GetComponent<SpriteText>());
        allTarData.Add(PlayerUpgrades.Type.Rank, GameObject.Find("chushidengji").GetComponent<Itemcontrol>().TarData.GetComponent<SpriteText>());
        allTarData.Add(PlayerUpgrades.Type.Boots, GameObject.Find("yidongsudu").GetComponent<Itemcontrol>().TarData.GetComponent<SpriteText>());
    }

    void GetdataTable()
    {
        dataTable.Clear();
        dataTable.Add(PlayerUpgrades.Type.Barrel, shanghaizhi);
        dataTable.Add(PlayerUpgrades.Type.Scope, mingzhonglv);
        dataTable.Add(PlayerUpgrades.Type.Magazine, danliang);
        dataTable.Add(PlayerUpgrades.Type.Muzzle, shecheng);
        dataTable.Add(PlayerUpgrades.Type.Armor, fangyu);
        dataTable.Add(PlayerUpgrades.Type.Rank, chushidengji);
        dataTable.Add(PlayerUpgrades.Type.Boots, yidongshudu);
    }

    void GetAllProgressbar()
    {
        allProgressBar.Clear();
        allProgressBar.Add(PlayerUpgrades.Type.Barrel, GameObject.Find("shanghaizhi").GetComponent<Itemcontrol>().Progressbar.GetComponent<UIProgressBar>());
        allProgressBar.Add(PlayerUpgrades.Type.Scope, GameObject.Find("mingzhonglv").GetComponent<Itemcontrol>().Progressbar.GetComponent<UIProgressBar>());
        allProgressBar.Add(PlayerUpgrades.Type.Magazine, GameObject.Find("danliang").GetComponent<Itemcontrol>().Progressbar.GetComponent<UIProgressBar>());
        allProgressBar.Add(PlayerUpgrades.Type.Muzzle, GameObject.Find("shecheng").GetComponent<Itemcontrol>().Progressbar.GetComponent<UIProgressBar>());
        allProgressBar.Add(PlayerUpgrades.Type.Armor, GameObject.Find("fangyu").GetComponent<Itemcontrol>().Progressbar.GetComponent<UIProgressBar>());
        allProgressBar.Add(PlayerUpgrades.Type.Rank, GameObject.Find("chushidengji").GetComponent<Itemcontrol>().Progressbar.GetComponent<UIProgressBar>());
        allProgressBar.Add(PlayerUpgrades.Type.Boots, GameObject.Find("yidongsudu").GetComponent<Itemcontrol>().Progressbar.GetComponent<UIProgressBar>());
    }

    void GetALLShandian()
    {
        allProgressShanDian.Clear();
        allProgressShanDian.Add(PlayerUpgrades.Type.Barrel, GameObject.Find("shanghaizhi").GetComponent<Itemcontrol>().MaxElePar);
        allProgressShanDian.Add(PlayerUpgrades.Type.Scope, GameObject.Find("mingzhonglv").GetComponent<Itemcontrol>().MaxElePar);
        allProgressShanDian.Add(PlayerUpgrades.Type.Magazine, GameObject.Find("danliang").GetComponent<Itemcontrol>().MaxElePar);
        allProgressShanDian.Add(PlayerUpgrades.Type.Muzzle, GameObject.Find("shecheng").GetComponent<Itemcontrol>().MaxElePar);
        allProgressShanDian.Add(PlayerUpgrades.Type.Armor, GameObject.Find("fangyu").GetComponent<Itemcontrol>().MaxElePar);
        allProgressShanDian.Add(PlayerUpgrades.Type.Rank, GameObject.Find("chushidengji").GetComponent<Itemcontrol>().MaxElePar);
        allProgressShanDian.Add(PlayerUpgrades.Type.Boots, GameObject.Find("yidongsudu").GetComponent<Itemcontrol>().MaxElePar);

        // Max-level effects start hidden; showAllCurrData turns one on when its type reaches level
        // 5.
        foreach (GameObject sd in allProgressShanDian.Values)
        {
            sd.SetActive(false);
        }
    }

    void ResetSaveData()
    {
         foreach (PlayerUpgrades.Type itemType in allCurrData.Keys)
        {
            // For each type, writes 0 under the enum name plus a fixed suffix and logs the type.
            // Init does not call this.
            PlayerPrefs.SetInt(itemType + "xiaoao", 0);
            Debug.Log("PT:" + itemType);
        }
    }

    public static void GetSaveData()
    {
        ItemLevel.Clear();
         // The type list comes from allCurrData, so if GetAllCurrData has not run, ItemLevel stays
         // empty and the show methods find nothing.
         foreach (PlayerUpgrades.Type itemType in allCurrData.Keys)
         {
             ItemLevel.Add(itemType, PlayerUpgrades.GetLevel(itemType));
        }
    }
    public static void showAllCurrData()
    {
        foreach (PlayerUpgrades.Type itemType in allCurrData.Keys)
        {
            // The level indexes the type's table directly; for Barrel at level 2 the text is 70.
            allCurrData[itemType].Text = dataTable[itemType][ItemLevel[itemType]];
            // Level 5 or higher turns on the max-level effect, and nothing here turns it off
            // again.
            if (ItemLevel[itemType]>=5)
            {
                allProgressShanDian[itemType].SetActive(true);
            }
        }
    }

    void showAllTarData()
    {
        foreach (PlayerUpgrades.Type itemType in allTarData.Keys)
        {
            allTarData[itemType].Text = dataTable[itemType][ItemLevel[itemType] + 1];
        }

    }

    public static void showAllProgressbar()
    {
        foreach (PlayerUpgrades.Type itemType in allProgressBar.Keys)
           
        {
            // Rank has no bar. Fill is (level + 1) × 0.17, so level 0 gives 0.17 and level 5 gives
            // 1.02.
            if(itemType != PlayerUpgrades.Type.Rank)   // 处师等级没有
            allProgressBar[itemType].Value = (ItemLevel[itemType] + 1) * 0.17f; 
        }

    }

    /// <summary>
    /// 显示指定条目的目标数值
    /// </summary>
    /// <param name="type">指定的条目</param>
    public static void showTarItemInfo(PlayerUpgrades.Type type)
    {
        foreach (SpriteText sss in allTarData.Values)
        {
            sss.transform.gameObject.SetActive(false);
        }
        // All next-value texts are hidden and only the chosen type's is shown, and only below
        // level 5, since the table has no entry after the top level.
        if (ItemLevel[type] < 5)
        {
            allTarData[type].transform.gameObject.SetActive(true);
            allTarData[type].Text = dataTable[type][ItemLevel[type] + 1];
        }
    }

    /// <summary>
    /// 单 条进度条和 数据更新
    /// </summary>
    /// <param name="type">影响的类型</param>
    public static void updateItemData(PlayerUpgrades.Type type)
    {
        if (PlayerUpgrades.GetLevel(type) <= 5)
        {
            // Tweens from the cached level's fill to the next one; a cached level of 2 runs 0.51
            // to 0.68. ItemLevel is refreshed only when the tween completes.
            ItweenMoveProgressbar(type, (ItemLevel[type] + 1) * 0.17f, ((ItemLevel[type] + 2) * 0.17f));
        }
            
        itweenAinProgerssbar = type;

        ItemUpdataMode = 0;
    }
    /// <summary>
    /// 快速更新升级数据
    /// </summary>
    /// <param name="type">类型</param>
    public static void updataItemToTop(PlayerUpgrades.Type type)
    {
        Debug.Log("GetLevel:" + PlayerUpgrades.GetLevel(type) );

        if (PlayerUpgrades.GetLevel(type) <= 5)
        {
            // The target reduces to 7 × 0.17 = 1.19 whatever the level, so from level 1 the bar
            // runs from 0.34 to 1.19.
            ItweenMoveProgressbar(type, (ItemLevel[type] + 1) * 0.17f, ((ItemLevel[type] + (7 - ItemLevel[type])) * 0.17f));

        }
            
        itweenAinProgerssbar = type;

        ItemUpdataMode = 1;

    }

    public void onClickItemToTop()
    {
    }


    /// <summary>
    /// 进度条
    /// </summary>
    public static void ItweenMoveProgressbar(PlayerUpgrades.Type type, float from, float to)
    {
        Hashtable args = new Hashtable();
        args.Clear();
        args.Add("easeType", iTween.EaseType.easeInCirc);
        args.Add("time", 0.8f);
        args.Add("looptype", "none");
        args.Add("from", from);//从
        args.Add("to", to);//到
        // The onupdate and oncomplete names are sent as messages to itweenGo, which is this
        // script's object, so the private onupdatabar and oncompletebar below receive them.
        args.Add("onupdate", "onupdatabar");//改变数据
        args.Add("oncomplete", "oncompletebar");//更新数据
        iTween.ValueTo(itweenGo, args);
    }

    void onupdatabar(float value)
    {
        // Moves only the bar of itweenAinProgerssbar, the type set by the last update call.
        allProgressBar[itweenAinProgerssbar].Value = value;
        
    }

    /// <summary>
    /// Rereads the levels from PlayerUpgrades and redraws texts, bars and the selected type's next
    /// value. This replaces the tweened fill with the level-based one.
    /// </summary>
    void oncompletebar()
    {
        Debug.Log("更新数据显示");

        //1.1取得数据
        GetSaveData();
        //2.显示数据
        showAllCurrData();
        showAllProgressbar();
        showTarItemInfo(itweenAinProgerssbar);
    }
}
