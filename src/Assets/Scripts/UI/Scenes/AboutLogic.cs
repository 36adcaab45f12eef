using UnityEngine;

public class AboutLogic : MonoBehaviour
{
	public Transform aboutText;

	void Start ()
	{
		int showLast = 0;
		int showTextNum = 0;
		int num = 0;
		for (int i = 1; i < 11; i++) 
		{
			//TapJoy Youmi特殊处理
			if(i == 4)
			{
				if(MM.getAppid().Equals("9157") || MM.getAppid().Equals("9163") || MM.getAppid().Equals("9177")||
				   MM.getAppid().Equals("9047") || MM.getAppid().Equals("9072") || MM.getAppid().Equals("9069") ||
				   MM.getAppid().Equals("9070") || MM.getAppid().Equals("9071") || MM.getAppid().Equals("9156"))
				{
					num ++;
					continue;
				}
			}

			showTextNum = i - num;

			SpriteText sptext = (SpriteText)aboutText.FindChild("AboutText"+showTextNum).GetComponent("SpriteText");
			string text =TextManager.GetText ( "ABOUT_TEXT" + i);

			if(i == 1 && MM.getAppid() == "9069")
			{
				if(MM.geIMSI() == 1)
				{
					text = TextManager.GetText ("ABOUT_TEXT1_1");
				}
			}
			if(i == 9)
			{
				if(MM.getAppid().Equals("9071"))   //微信平台 多行
				{
					sptext.Anchor = SpriteText.Anchor_Pos.Upper_Left;
					sptext.maxWidth = 160;
					sptext.multiline = true;
				}
				else
				{
					//去掉投诉热线  实际操作 是将text变为0
					sptext.transform.localScale = Vector3.zero;
				}
			}
			sptext.Text =text;
			
			
			if(i == 7)
			{
				sptext.Text += MM.getAPKVersionName();
			}
			
			if(i == 8)
			{
				sptext.transform.localPosition = new Vector3(55, -70, 0);
				Transform icon = aboutText.FindChild("Icon");
				icon.renderer.enabled = true;
				icon.parent = sptext.transform;
				icon.localPosition = new Vector3(-15,-3, 0);
			}
			if(!text.Equals(string.Empty))
			{
				showLast = i;
			}
		}
		
		if(showLast != 0)
		{
			int lineOffset =  100/showLast - num +3;
			int currentLineOffset = 0;
			for (int i = 1; i <showLast + 1; i++) {
				SpriteText sptext = (SpriteText)aboutText.FindChild("AboutText"+i).GetComponent("SpriteText");
				
				if((sptext.text != null && !sptext.text.Equals(string.Empty)) )
				{
					sptext.transform.localPosition = new Vector3(sptext.transform.localPosition.x, currentLineOffset, 0);
					currentLineOffset -= lineOffset;
				}			
			}
		}
	}

	void Update ()
	{
	
	}
}
