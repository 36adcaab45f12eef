/*
 * Shows the remaining VIP days from a stored end date and can move the VIP icon to the left. The
 * static Refresh and setIconLeft reach the live component through Instance. setIconLeft also sets
 * MenuProperties.VipIconLeft, so a later Start repeats the move.
 */
using UnityEngine;
using System;

public class VIPManager : MonoBehaviour {
    public static VIPManager Instance = null;

    public SpriteText vipTime;
    public GameObject Icon;

    Vector3 OriginalScale;

	// Use this for initialization
	void Start () {
        Instance = this;
        OriginalScale = this.transform.localScale;
        RefreshVIPTime();

        if (MenuProperties.VipIconLeft)
            setIconLeft();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void Refresh()
    {
        if (Instance != null)
        {
            Instance.RefreshVIPTime();
        }
    }

    public void RefreshVIPTime()
    {
        if (PlayerPrefs.HasKey("VipEndDate"))
        {
            string str = PlayerPrefs.GetString("VipEndDate");
            // The end date is stored in a string as DateTime ticks; Int64.Parse throws on a
            // malformed value.
            Int64 venddate = Int64.Parse(str);
            DateTime endDate = new DateTime(venddate);
            TimeSpan ts2 = endDate - DateTime.Now;
            // TimeSpan.Days truncates toward zero, so 2 days 5 hours left shows 3, and anything
            // under a full day past the end still shows 1. Once a full day has passed, the key is
            // deleted.
            if ((ts2.Days + 1) > 0)
            {
                vipTime.Text = (ts2.Days + 1).ToString() + "天";
                this.transform.localScale = OriginalScale;
            }
            else
            {
                vipTime.Text = " ";                
                PlayerPrefs.DeleteKey("VipEndDate");
            }
        }
        else
        {
            vipTime.Text = " ";
        }
    }

    public static void setIconLeft()
    {
        if (Instance != null && Instance.Icon != null)
        {
            Instance.Icon.transform.localPosition = new Vector3(20, 20, 0);
        }
        MenuProperties.VipIconLeft = true;
    }



}
