/*
 * Shows one day's card in the seven-day gift event and claims it. Start hides the claim button,
 * and Readfagshow sets the visible pieces from that day's entry in Sevendaybuy.sevendaybuytag.
 * lingqubtn grants the day's reward through Sevendaybuy, has the day marked claimed, then redraws.
 */
using UnityEngine;

public class Sevendaybuyitem : MonoBehaviour
{
    /// <summary>
    /// 1-based: 1 to 7 select the rewards in lingqubtn, and day - 1 indexes the tag array.
    /// </summary>
    public int day; //领取的是第几天的奖品

    public GameObject buttonhui, button, YilingquTag,DayTag;

    void Start()
    {
        button.SetActive(false);
        Readfagshow();

        
    }

    void Update()
    {

    }

    /// <summary>
    /// Missed ("3") reuses the claimed mark with its text changed. A state that matches none of the
    /// four branches leaves the pieces as they were.
    /// </summary>
    void Readfagshow()
    {
            if (Sevendaybuy.sevendaybuytag[day - 1] == "0")//没到领取时间
            {
                buttonhui.SetActive(true);
                button.SetActive(false);
                DayTag.SetActive(true);
                YilingquTag.SetActive(false);
            }
            else if (Sevendaybuy.sevendaybuytag[day - 1] == "1")//已领取
            {
                buttonhui.SetActive(false);
                button.SetActive(false);
                DayTag.SetActive(false);
                YilingquTag.SetActive(true);
            }
            else if (Sevendaybuy.sevendaybuytag[day - 1] == "2")//开启领取开关
            {
                buttonhui.SetActive(false);
                button.SetActive(true);
                DayTag.SetActive(true);
                YilingquTag.SetActive(false);
            }
            else if (Sevendaybuy.sevendaybuytag[day - 1] == "3")//已错过
            {
                buttonhui.SetActive(false);
                button.SetActive(false);
                DayTag.SetActive(false);
                YilingquTag.SetActive(true);
                YilingquTag.transform.GetChild(0).GetComponent<SpriteText>().Text = "已错过";
            }
        
    }
    void lingqubtn()
    {
        // Days 1, 3 and 5 give item bundles of 10, 20 and 30; days 4 and 6 give uniforms; days 2
        // and 7 give permanent units.
        switch (day)
        {
            case 1:
                Debug.Log("领取第1天");
                Sevendaybuy.PropGift(10);//领取道具
                break;
            case 2:
                Debug.Log("领取第2天");
                Sevendaybuy.PropSpecialForever(2);//领取道具
                break;
            case 3:
                Sevendaybuy.PropGift(20);//领取道具
                Debug.Log("领取第3天");
                break;
            case 4:
                Sevendaybuy.PropSkin(4);//领取道具
                break;
            case 5:
                Sevendaybuy.PropGift(30);//领取道具
                break;
            case 6:
                Sevendaybuy.PropSkin(6);//领取道具
                break;
            case 7:
                Sevendaybuy.PropSpecialForever(7);//领取道具
                break;
        }

        // The reward above is granted regardless of the event window, but LingQuButton marks the
        // day "1" only inside it. Outside the window the card redraws unchanged.
        Sevendaybuy.LingQuButton(day);//领取标识
        Readfagshow();



    }
}
