/*
 * Shows a one-time gift panel whose three buttons (receive, go to shop, already received) are
 * never active together. Start picks the state from the saved OnlineGiftReceive key and the stored
 * All_top_up total, and fills the time and description texts, including the time text in the
 * sibling AddUpPayPanel found from the root. ReceiveRewards grants the gift and saves the key, so
 * later openings show the received state.
 */
using UnityEngine;

public class OnlineGiftPanel : MonoBehaviour 
{
    public GameObject Btn_ReceiveIcon;
    public GameObject Btn_GoShopIcon;
    public GameObject Btn_HaveReceiveIcon;
	float allRMB;
	void Start () 
    {
		allRMB=PlayerPrefs.GetInt("All_top_up",0);
        // The received key takes priority over the top-up total. A player with any top-up above 0
        // who has not claimed sees the receive button; everyone else sees the shop button.
        if (PlayerPrefs.HasKey("OnlineGiftReceive"))
        {
            Btn_ReceiveIcon.SetActive(false);
            Btn_GoShopIcon.SetActive(false);
            Btn_HaveReceiveIcon.SetActive(true);
        }
		else if(allRMB>0)
        {
            Btn_ReceiveIcon.SetActive(true);
            Btn_GoShopIcon.SetActive(false);
            Btn_HaveReceiveIcon.SetActive(false);        
        }
        else
        {
            Btn_ReceiveIcon.SetActive(false);
            Btn_GoShopIcon.SetActive(true);
            Btn_HaveReceiveIcon.SetActive(false);
        }
        transform.FindChild("ActiveTimeText").GetComponent<SpriteText>().Text = TextManager.GetText("HUODONG_TIME_TEXT");
        transform.FindChild("ActiveDescription").GetComponent<SpriteText>().Text = TextManager.GetText("HUODONG_ONLINE_DEPICT");
        transform.root.FindChild("ActivityContainer/AddUpPayPanel/ActiveTimeText").GetComponent<SpriteText>().Text = TextManager.GetText("HUODONG_TIME_TEXT");
	}

    public void ReceiveRewards()
    {
        // Grants 5000 command points, both spendable and permanent, plus 3 of each item.
        CommandPoints.AddCommandPoints(5000);
        CommandPoints.AddPermanentCommandPoints(5000);
        PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 3);
        PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 3);
        PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 3);
        string text = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
        text = text.Replace("奖牌", string.Empty) + "\n金币 X" + 5000 + "\n手榴弹 X" + 3 + "\n火箭筒 X" + 3 + "\n空中支援 X" + 3;
        PopupFactory.CreateCustomPopup("奖励", text);
        SaveSystem.Save();
        PlayerPrefs.SetString("OnlineGiftReceive", "Have");
        Btn_ReceiveIcon.SetActive(false);
        Btn_GoShopIcon.SetActive(false);
        Btn_HaveReceiveIcon.SetActive(true);
    }

    public void GoShop()
    {
        // The main menu uses TopBar's shop, and any other scene opens the in-game menu's
        // real-money screen. The whole dialog is destroyed in either case, even if neither target
        // is found.
        if (Application.loadedLevelName == GameSettings.mainMenuSceneName)
        {
            if (GameObject.Find("TopBar") != null)
            {
                GameObject.Find("TopBar").GetComponent<TopBarLogic>().ShopButton();
            }
        }
        else
        {
            GameObject inGameObj = GameObject.FindGameObjectWithTag("InGameButtons");
            if (inGameObj != null)
            {
                inGameObj.transform.Find("InGameMenu").GetComponent<InGameMenuNew>().OpenRealMoney();
            }
        }
        Destroy(transform.root.gameObject);
    }
}
