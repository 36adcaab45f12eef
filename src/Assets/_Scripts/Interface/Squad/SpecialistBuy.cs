/*
 * Drives the rental shop panel for specialist soldiers. Each frame it reads the selected item's
 * entry in SpecialData.spDic and refreshes the four prices, the equip and unequip buttons, the
 * remaining-days text and the position of the forever button. Purchase buttons record the rental
 * length in dayIndex, hand the purchase to SpecialistsLogic and save SpecialData. Equipping puts
 * the selected type into the squad's current groove and refreshes the squad view. The static
 * helpers expire lapsed rentals at startup, compute remaining whole days from the lease end, and
 * load prices from a string of '#' fields and '|' entries into SpecialData before saving it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpecialistBuy : MonoBehaviour {

    /// <summary>
    /// One specialist's rental record: prices for the four rental lengths, whether it is owned
    /// (isBuy), equipped (isUse) or permanent (isForver), and the lease start and end times.
    /// GetTime measures remaining days against abortTime.
    /// </summary>
    [Serializable]
    public class SpecialistData
    {
        public int oneDayPrice;
        public int sevenDayPrice;
        public int thirtyDayPrice;
        public int foreverDayPrice;
        public bool isBuy;
        public DateTime employTime;
        public DateTime abortTime;
        public bool isUse;
        public bool isForver;
        
        public SpecialistData(int oneDayPrice, int sevenDayPrice, int thirtyDayPrice, int foreverDayPrice, bool isbuy, DateTime employtime, DateTime abortTime,bool isUse,bool isForver)
        {
            this.oneDayPrice = oneDayPrice;
            this.sevenDayPrice = sevenDayPrice;
            this.thirtyDayPrice = thirtyDayPrice;
            this.foreverDayPrice = foreverDayPrice;
            this.isBuy = isbuy;
            this.employTime = employtime;
            this.abortTime = abortTime;
            this.isUse = isUse;
            this.isForver = isForver;
        }
    }

    /// <summary>
    /// Contents of one squad slot. ShowState compares type with the selected item to decide between
    /// the equip and unequip buttons.
    /// </summary>
    [Serializable]
    public class SpecialGrooveData
    {
        public bool isBuy;
        public PlayerPurchasedStuff.ItemType type;

        public SpecialGrooveData(bool isbuy, PlayerPurchasedStuff.ItemType ty)
        {
            isBuy = isbuy;
            type = ty;
        }

    }
    /// <summary>
    /// Supplies the selected item, the purchase call and the soldier refresh. Every per-frame
    /// method uses sp.selectedItem as its key into spDic.
    /// </summary>
    public SpecialistsLogic sp;
    SpriteText oneText;
    SpriteText sevenText;
    SpriteText thirtyText;
    SpriteText foreverText;

    //雇佣银河射击队员
    public Transform[] specialSoldier;

    GameObject equip;
    GameObject uninstall;
    SpriteText ishave;
    SpriteText time;
    SpriteText alwayhave;
    GameObject oneDay;
    GameObject sevenDay;
    GameObject thirtyDay;
    GameObject foreverDay;
    int UpdateCount=0;
    int deltaForcesCount=0;
    public Dictionary<int, bool> spIsBuy = new Dictionary<int, bool>(7);
	
    /// <summary>
    /// redColor marks the remaining-days text when GetTime is 1 or less; whiteColor is used
    /// otherwise.
    /// </summary>
    Color redColor = new Color(255, 0, 0);
    Color yellowColor = new Color(255, 255, 0);
    Color whiteColor = new Color(255, 255, 255);
    /// <summary>
    /// Rental length last chosen: 0 one day, 1 seven days, 2 thirty days, 3 forever. It is set just
    /// before BuySelectedMedals is called.
    /// </summary>
    public static int dayIndex = 0;
    /// <summary>
    /// Local positions for the forever button: oldPos while a time-limited rental is owned, nowPos
    /// otherwise; only y differs.
    /// </summary>
    Vector3 oldPos = new Vector3(-44.6f, 43.47f, 441.78f);
    Vector3 nowPos = new Vector3(-44.6f, 15.7f, 441.78f);
	// Use this for initialization
	void Awake () {
        // FindObj must run first because Update dereferences every reference it caches.
        // InitSoldier then expires lapsed leases and saves before the first Update.
        FindObj();
        OpenAllSpecial();
        InitSoldier();
	}
	
	// Update is called once per frame
	void Update () {
        // The panel is recomputed every frame from sp.selectedItem, so selecting a different
        // specialist needs no separate refresh here.
        ShowPrice();
        ShowState();
        
        ShowTime();
        
        ShowPos();

	}
    void FindObj()
    {
        // All lookups are relative to the hierarchy root. If a child is renamed or moved, Find
        // returns null and the following GetComponent or gameObject access throws.
        oneText = transform.root.Find("OneDay/price").GetComponent<SpriteText>();
        sevenText = transform.root.Find("SevenDay/price").GetComponent<SpriteText>();
        thirtyText = transform.root.Find("ThirtyDay/price").GetComponent<SpriteText>();
        foreverText = transform.root.Find("BuySection/ForeverDay/price").GetComponent<SpriteText>();
        equip = transform.root.Find("BuySection/RightSide/Equip").gameObject;
        uninstall = transform.root.Find("BuySection/RightSide/Uninstall").gameObject;
        ishave = transform.root.Find("BuySection/RightSide/ishave").GetComponent<SpriteText>();
        time = transform.root.Find("BuySection/RightSide/time").GetComponent<SpriteText>();
        // Starting state before any item is evaluated: no equip buttons, no lease text, only the
        // not-owned label. ShowState overrides this on the first frame.
        equip.SetActive(false);
        uninstall.SetActive(false);
        time.transform.gameObject.SetActive(false);
        ishave.transform.gameObject.SetActive(true);
        alwayhave = transform.root.Find("BuySection/RightSide/alwayhave").GetComponent<SpriteText>();
        oneDay = transform.root.Find("OneDay").gameObject;
        sevenDay = transform.root.Find("SevenDay").gameObject;
        thirtyDay = transform.root.Find("ThirtyDay").gameObject;
        foreverDay = transform.root.Find("BuySection/ForeverDay").gameObject;
    }
    void ShowPrice()
    {
        // Prices come from SpecialData, so they show whatever AnalyzeStr last loaded.
        oneText.Text = SpecialData.GetInstance().spDic[sp.selectedItem].oneDayPrice + "";
        sevenText.Text = SpecialData.GetInstance().spDic[sp.selectedItem].sevenDayPrice + "";
        thirtyText.Text = SpecialData.GetInstance().spDic[sp.selectedItem].thirtyDayPrice + "";
        foreverText.Text = SpecialData.GetInstance().spDic[sp.selectedItem].foreverDayPrice + "";
    }
    void ShowPos()
    {
        // Example: an owned 30-day rental that is not permanent moves the forever button to
        // oldPos, y 43.47. An unowned or permanent one uses nowPos, y 15.7.
        if (!SpecialData.GetInstance().spDic[sp.selectedItem].isForver&&SpecialData.GetInstance().spDic[sp.selectedItem].isBuy)
        {
            foreverDay.transform.localPosition = oldPos;
        }
        else
        {
            foreverDay.transform.localPosition = nowPos;
        }
    }
    void ShowTime()
    {
       
        // GetTime returns whole days left, truncated, so the text adds one: 0 full days left shows
        // as 1 day, in red. Values of 5000 or more count as permanent: the text is cleared and all
        // four rental buttons are hidden.
        if (GetTime(sp.selectedItem) <= 1)
        {
            
            time.Color = redColor;
        }
        else
        {
            time.Color = whiteColor;
        }
        if (GetTime(sp.selectedItem) < 5000)
        {
            time.Text = "当前剩余租期"+(GetTime(sp.selectedItem) + 1)+"天";
            oneDay.SetActive(true);
            sevenDay.SetActive(true);
            thirtyDay.SetActive(true);
            foreverDay.SetActive(true);
        }
        else
        {
            time.Text = string.Empty;
            oneDay.SetActive(false);
            sevenDay.SetActive(false);
            thirtyDay.SetActive(false);
            foreverDay.SetActive(false);
        }
    }
    void ShowState()
    {

        // equip shows for an owned specialist that is not in the current groove. uninstall shows
        // only when it is owned, marked in use and sitting in that groove.
        equip.SetActive(SpecialData.GetInstance().spDic[sp.selectedItem].isBuy && !(SpecialData.GetInstance().spGroove[SquadLogic.GetInstance().grooveID].type == sp.selectedItem));
        uninstall.SetActive(SpecialData.GetInstance().spDic[sp.selectedItem].isBuy && SpecialData.GetInstance().spDic[sp.selectedItem].isUse && SpecialData.GetInstance().spGroove[SquadLogic.GetInstance().grooveID].type == sp.selectedItem);
        // Not owned: only the ishave label. Owned: the lease text is shown, plus the alwayhave
        // label when more than 5000 days remain.
        if (!SpecialData.GetInstance().spDic[sp.selectedItem].isBuy)
        {
            time.transform.gameObject.SetActive(false);
            ishave.transform.gameObject.SetActive(true);
            alwayhave.transform.gameObject.SetActive(false);
        }
        else
        {
            time.transform.gameObject.SetActive(true);
            if (GetTime(sp.selectedItem) > 5000)
            {
                alwayhave.transform.gameObject.SetActive(true);
                ishave.transform.gameObject.SetActive(false);
            }
            else
            {
                ishave.transform.gameObject.SetActive(false);
                alwayhave.transform.gameObject.SetActive(false);
            }
        }
    }
    void OneDayBuy()
    {
        // The four buy handlers differ only in dayIndex, and each saves SpecialData right after
        // the purchase call.
        dayIndex = 0;
        Debug.Log("购买一天");
        sp.BuySelectedMedals();
        Save();
    }

    void SevenDayBuy()
    {
        dayIndex = 1;
        Debug.Log("购买七天");
        sp.BuySelectedMedals();
        Save();
    }

    void ThirtyDayBuy()
    {
        dayIndex = 2;
        Debug.Log("购买三十天");
        sp.BuySelectedMedals();
        Save();
    }

    void ForeverDayBuy()
    {
        dayIndex = 3;
        Debug.Log("购买永久");
        sp.BuySelectedMedals();
        Save();
    }


    void OpenAllSpecial()
    {

		// Runs on every Awake: buys the UnlockSpecialists inventory item and writes the save
		// system.
		ShopInventory.BuyItem(ItemBase.ItemName.UnlockSpecialists);
		
		SaveSystem.Save();
		
    }

    void employSpecialSoldier()
    {
        employSpecial(sp.selectedItem);
       
    }
    void employSpecial(PlayerPurchasedStuff.ItemType type)
    {
        // Only logs when the type is not owned. The groove assignment and item count use
        // sp.selectedItem, which is the same type when reached through employSpecialSoldier.
        if (SpecialData.GetInstance().spDic[type].isBuy)
        {
            
            SpecialData.GetInstance().spDic[type].isUse = true;
            // The count of 10000 matches what InitSoldier grants for every specialist whose lease
            // is still running.
            PlayerPurchasedStuff.AddItem(sp.selectedItem, 10000);
            SpecialData.GetInstance().SetSpecial(sp.selectedItem, SquadLogic.GetInstance().grooveID);
            SpecialData.GetInstance().SetSpecial(sp.selectedItem, SquadLogic.GetInstance().grooveID);

            // Refresh the 3D squad and groove info after SetSpecial so they show the newly
            // equipped type.
            SquadLogic.GetInstance().Update3DSoldiers();
            SquadLogic.GetInstance().InitGrooveInfo();

            Save();

            MM.showToast("特种部队装备成功！");

            // Navigates back through the top bar and updates the specialist icon; during the
            // tutorial the next task is started.
            GameObject.FindGameObjectWithTag("TopBar").GetComponent<TopBarLogic>().BackButton();
            ChangeSpecialIcon.instance.ShowIcon();

            if (TutorialNew.Tutorialing)
                TutorialNew.Instance.StartNextTask(1);
        }
        else
        {
            Debug.Log("还没有解锁");
            return;
        }
    }
    void UpdateSpecialSoldier()
    {
        // Unequips by clearing isUse on all seven specialist types, not only the selected one,
        // then empties the current groove with ItemType.empty.
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].isUse = false;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].isUse = false;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isUse = false;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].isUse = false;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].isUse = false;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].isUse = false;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].isUse = false;
        sp.UpdateSoldier();
        SpecialData.GetInstance().SetSpecial(PlayerPurchasedStuff.ItemType.empty, SquadLogic.GetInstance().grooveID);

        SquadLogic.GetInstance().Update3DSoldiers();
        SquadLogic.GetInstance().InitGrooveInfo();
    }

    public static void Save()
    {
        // Persists the SpecialData singleton through LocalDataManager; InitSoldier and
        // OpenAllSpecial write through SaveSystem instead.
        LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance(),null);
    }
    public static void InitSoldier()
    {
        // Each of the seven types gets the same check. A negative day count means the lease has
        // ended: ownership is dropped and, if the type was equipped, it is unequipped and its
        // purchased-item entry cleared. Otherwise 10000 of the item is granted. TimeSpan.Days
        // truncates toward zero, so a lease that ended 20 hours ago still yields 0 and is kept
        // until a full day has passed.
        if (GetTime(PlayerPurchasedStuff.ItemType.grenadier) < 0)
        {
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].isBuy = false;
            if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].isUse)
            {
                SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].isUse = false;
                PlayerPurchasedStuff.ClearSpecialType(PlayerPurchasedStuff.ItemType.grenadier);
            }
        }
        else
        {
            PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.grenadier, 10000);
        }
        if (GetTime(PlayerPurchasedStuff.ItemType.airborne) < 0)
        {
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].isBuy = false;
            if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].isUse)
            {
                SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].isUse = false;
                PlayerPurchasedStuff.ClearSpecialType(PlayerPurchasedStuff.ItemType.airborne);
            }
        }
        else
        {
            PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.airborne, 10000);
        }
        if (GetTime(PlayerPurchasedStuff.ItemType.medic) < 0)
        {
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isBuy = false;
            if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isUse)
            {
                SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isUse = false;
                PlayerPurchasedStuff.ClearSpecialType(PlayerPurchasedStuff.ItemType.medic);
            }
        }
        else
        {
            PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.medic, 10000);
        }
        if (GetTime(PlayerPurchasedStuff.ItemType.machineGunner) < 0)
        {
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].isBuy = false;
            if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].isUse)
            {
                SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].isUse = false;
                PlayerPurchasedStuff.ClearSpecialType(PlayerPurchasedStuff.ItemType.machineGunner);
            }
        }
        else
        {
            PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.machineGunner, 10000);
        }
        if (GetTime(PlayerPurchasedStuff.ItemType.flamer) < 0)
        {
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].isBuy = false;
            if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].isUse)
            {
                SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].isUse = false;
                PlayerPurchasedStuff.ClearSpecialType(PlayerPurchasedStuff.ItemType.flamer);
            }
        }
        else
        {
            PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.flamer, 10000);
        }
        if (GetTime(PlayerPurchasedStuff.ItemType.deltaForce) < 0)
        {
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].isBuy = false;
            if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].isUse)
            {
                SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].isUse = false;
                PlayerPurchasedStuff.ClearSpecialType(PlayerPurchasedStuff.ItemType.deltaForce);
            }
        }
        else
        {
            PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.deltaForce, 10000);
        }
        if (GetTime(PlayerPurchasedStuff.ItemType.gatlingGunner) < 0)
        {
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].isBuy = false;
            if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].isUse)
            {
                SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].isUse = false;
                PlayerPurchasedStuff.ClearSpecialType(PlayerPurchasedStuff.ItemType.gatlingGunner);
            }
        }
        else
        {
            PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.gatlingGunner, 10000);
        }

        // More than 5000 remaining days marks a permanent purchase. Machine gunner and flamer also
        // set isMachineBuy and isFlamerBuy; the gatling gunner only sets isForver.
        if (GetTime(PlayerPurchasedStuff.ItemType.machineGunner) > 5000)
        {
            SpecialData.GetInstance().isMachineBuy = true;
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].isForver = true;
        }

        if (GetTime(PlayerPurchasedStuff.ItemType.flamer) > 5000)
        {
            SpecialData.GetInstance().isFlamerBuy = true;
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].isForver = true;
        }

        if (GetTime(PlayerPurchasedStuff.ItemType.gatlingGunner) > 5000)
        {
            SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].isForver = true;
        }

        SaveSystem.Save();
    }
    public static int GetTime(PlayerPurchasedStuff.ItemType type)
    {
        TimeSpan timeDiff;
        // Returns whole days until abortTime. When MM.getSystemDate gives a date other than
        // 1970-1-1, that date plus one second is the reference. Otherwise a lease whose employTime
        // lies in the future gives a zero span and so 0 days, and any other lease is measured from
        // DateTime.Now. Example: abortTime 3 days 10 hours ahead gives 3.
        if(MM.getSystemDate() != Convert.ToDateTime("1970-1-1"))
            timeDiff = SpecialData.GetInstance().spDic[type].abortTime - MM.getSystemDate().AddSeconds(1);
        else if(SpecialData.GetInstance().spDic[type].employTime > DateTime.Now)
            timeDiff = SpecialData.GetInstance().spDic[type].employTime - SpecialData.GetInstance().spDic[type].employTime;
        else
            timeDiff = SpecialData.GetInstance().spDic[type].abortTime - DateTime.Now;
        int days = timeDiff.Days;
        return days;

    }

   
    //解析字符串
    //		
    //		字符串的基本格式：兵种#一天价钱#七天价钱#30天价钱#永久价钱|...
    //		1#200#1000#3000#10000|2#200#1000#3000#10000|3#200#1000#3000#10000|
    //		4#200#1000#3000#10000|5#200#1000#3000#10000|6#200#1000#3000#10000|7#200#1000#3000#10000
    //	
    public static void AnalyzeStr(string str) 
    {
        // Reloads SpecialData from local storage first, so the prices are written onto the saved
        // record, which is saved again at the end.
        SpecialData.instance = LocalDataManager.readData<SpecialData>(null);

        string s = "1#8#10#30#20|2#8#10#30#30|3#10#15#50#30|4#10#15#50#50|5#15#20#50#80|6#20#30#70#100|7#30#40#150#120";
        // A null argument falls back to the built-in table. Entries are taken by position:
        // grenadier, airborne, medic, machine gunner, flamer, delta force, gatling gunner. The
        // leading number of each entry is not read. Example: "1#8#10#30#20" sets the grenadier's
        // one-day, seven-day, thirty-day and forever prices to 8, 10, 30 and 20.
        if (str == null) str = s;
        Debug.Log("str===" + str);
        // A string with fewer than seven entries, or an entry with fewer than five fields, throws
        // IndexOutOfRangeException before the save. A non-numeric field makes int.Parse throw
        // FormatException.
        string[] starArr = str.Split('|');
        if (starArr.Length == 0) return;
        string[] data1 = starArr[0].Split('#');
        if (data1.Length == 0) return;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].oneDayPrice = int.Parse(data1[1]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].sevenDayPrice = int.Parse(data1[2]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].thirtyDayPrice = int.Parse(data1[3]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].foreverDayPrice = int.Parse(data1[4]);
        
        string[] data2 = starArr[1].Split('#');
        if (data2.Length == 0) return;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].oneDayPrice = int.Parse(data2[1]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].sevenDayPrice = int.Parse(data2[2]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].thirtyDayPrice = int.Parse(data2[3]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].foreverDayPrice = int.Parse(data2[4]);
        string[] data3 = starArr[2].Split('#');
        if (data3.Length == 0) return;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].oneDayPrice = int.Parse(data3[1]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].sevenDayPrice = int.Parse(data3[2]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].thirtyDayPrice = int.Parse(data3[3]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].foreverDayPrice = int.Parse(data3[4]);
        
        string[] data4 = starArr[3].Split('#');
        if (data4.Length == 0) return;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].oneDayPrice = int.Parse(data4[1]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].sevenDayPrice = int.Parse(data4[2]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].thirtyDayPrice = int.Parse(data4[3]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].foreverDayPrice = int.Parse(data4[4]);
        
        string[] data5 = starArr[4].Split('#');
        if (data5.Length == 0) return;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].oneDayPrice = int.Parse(data5[1]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].sevenDayPrice = int.Parse(data5[2]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].thirtyDayPrice = int.Parse(data5[3]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.flamer].foreverDayPrice = int.Parse(data5[4]);
        
        string[] data6 = starArr[5].Split('#');
        if (data6.Length == 0) return;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].oneDayPrice = int.Parse(data6[1]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].sevenDayPrice = int.Parse(data6[2]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].thirtyDayPrice = int.Parse(data6[3]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].foreverDayPrice = int.Parse(data6[4]);
        string[] data7 = starArr[6].Split('#');
        if (data7.Length == 0) return;
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].oneDayPrice = int.Parse(data7[1]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].sevenDayPrice = int.Parse(data7[2]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].thirtyDayPrice = int.Parse(data7[3]);
        SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].foreverDayPrice = int.Parse(data7[4]);
        LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance(), null);
    }
}
