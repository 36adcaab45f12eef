/*
 * Handles a redeem-code dialog. ButtonActivate makes sure an MMSDK object exists, then sends the
 * typed code through MM.sendCode. Popup reports the result from promo and closes the dialog on
 * success.
 */
using UnityEngine;

public class RedeemCode : MonoBehaviour {
    public SpriteText code;
    private PromotionalCode promo;
    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void ButtonActivate()
    {
        // Creates the MMSDK object only when none is found by name, so repeated presses reuse the
        // same one.
        GameObject MMSDKbase = GameObject.Find("MMSDK");
        if (!MMSDKbase)
        {
            MMSDKbase = new GameObject("MMSDK");
            MMSDKbase.AddComponent<MMSDK>();
        }
        MM.sendCode(code.text);
    }

    public void Popup(bool result)
    {
        if (result)
        {
            string description = string.Empty;
            // A positive command-point reward takes priority; otherwise the medal reward is
            // reported.
            if (promo.cpReward > 0)
            {
                description = string.Format(TextManager.GetText("CODE_CP_SUCCESS"), promo.cpReward);
            }
            else
            {
                description = string.Format(TextManager.GetText("CODE_MEDAL_SUCCESS"), promo.medalReward);
            }

           
            PopupFactory.CreateSingleButton(PopupController.PopupImage.CommandPoint, description, TextManager.GetText("OK"));

            SaveSystem.Save();
            Destroy(gameObject);
        }
        else
        {
            Debug.Log(promo.error);
            PopupFactory.CreateSingleButton(PopupController.PopupImage.CommandPoint, TextManager.GetText(promo.error), TextManager.GetText("OK"));
        }
    }

    public void CancelButton()
    {
        Destroy(gameObject);
    }

}
