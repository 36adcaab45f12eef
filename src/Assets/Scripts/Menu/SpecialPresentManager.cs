/*
 * Shows one gift-pack button in a menu and makes it pulse. reset hides the buttons, picks one by
 * priority and stores it in BreathObj. Update then scales BreathObj by curve evaluated at the
 * current time. Refresh lets other code re-run reset through the static Instance.
 */
using System;
using UnityEngine;

public class SpecialPresentManager : MonoBehaviour {


    public static string ControlShow = string.Empty;
    public static SpecialPresentManager Instance = null;

    public GameObject SpecialPresent;
    public GameObject RookiePack;
    public GameObject ValuePack;
    public GameObject FuliPack;
    ///<summary>支援礼包</summary>
    public GameObject SupportPack;

    /// <summary>
    /// 闪烁框
    /// </summary>
    private Transform BreathObj;

    private string[] shows = null;

    /// <summary>
    /// 曲线
    /// </summary>
    public AnimationCurve curve;

    private void Start()
    {
        Instance = this;
        // Replaces any value set in the inspector with the child named SupportPackButton.
        SupportPack = transform.FindChild("SupportPackButton").gameObject;
        shows = ControlShow.Split('|');
        reset();
    }

    /// <summary>
    /// BreathObj is set by reset in Start, which Unity runs before the first Update.
    /// </summary>
    private void Update()
    {
        //闪烁框
        BreathObj.localScale = Vector3.one * curve.Evaluate(Time.time);
    }

    public static void Refresh()
    {
        if (Instance != null)
        {
            Instance.reset();
        }
    }

    /// <summary>
    /// 初始化显示哪个礼包
    /// </summary>
    public void reset()
    {
        FuliPack.SetActive(false);
        SpecialPresent.SetActive(false);
        RookiePack.SetActive(false);
        ValuePack.SetActive(false);
        SupportPack.SetActive(false);
        // Priority order: SpecialPresent until it is owned; then RookiePack while its purchase key
        // is missing and useSdk6 is on; then SupportPack while its key is missing; otherwise
        // ValuePack.
        if (!PlayerInventory.DoesPlayerHave(ItemBase.ItemName.SpecialPresent))
        {
            SpecialPresent.SetActive(true);
            BreathObj = SpecialPresent.transform;
        }
        else if (!PlayerPrefs.HasKey("BuyRookiePackCount") && GameSettings.useSdk6) //新手礼包和支援礼包都是只能购买一次，所以判断下是否购买过
        {
            RookiePack.SetActive(true);
            BreathObj = RookiePack.transform;
        }
        else if (!PlayerPrefs.HasKey("BuySupportPackCount"))
        {
            SupportPack.SetActive(true);
            BreathObj = SupportPack.transform;
        }
        else
        {
            ValuePack.SetActive(true);
            BreathObj = ValuePack.transform;
        }
    }
}
