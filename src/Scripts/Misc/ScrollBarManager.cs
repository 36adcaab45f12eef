/*
 * Scrolls one line of text leftwards across a clipped scroll list, like a ticker. Start places the
 * object, picks one of two message pools by the app id from MM, and hands a random entry to
 * StartPlayInfo. StartPlayInfo sizes the travel range from the text's rendered width and rewinds
 * the mover. While StartPlay is set, Update slides the mover left each frame and wraps it back to
 * the start.
 */
using UnityEngine;

public class ScrollBarManager : MonoBehaviour {
	
	public Transform mover;
	public Transform targetText;
	public UIScrollList scrollBar;
	
	bool CanExecute = false;
	float Offset = 0f;
	int FramesTemp = 0;
	int Length;
	
	int FramesNum = 20;
	string str=string.Empty;
	
	bool StartPlay = false;

	
	string[] sss = new string[]{
			"小小部队2强势来袭,带你体验震撼刺激的战争前线.  欢迎加入小小部队2官方QQ群:123456789.   指挥官！请指示!"
	};
	string[] yyy = new string[]{
			"小小部队2强势来袭,带你体验震撼刺激的战争前线.   参与游戏活动，精美礼品领不停，还有更多精彩活动等着你!"
	};


	void Start () {
		transform.localPosition = new Vector3 (0f, -6.5f, 985f);
		if(targetText && targetText.GetComponent<SpriteText>()!=null)
		{
			targetText.GetComponent<SpriteText>().Text = "任务中获取的经验值永久双倍" +
				"你的部队排名会上升两倍." +
				"任务中获取的经验值永久";
			
			Offset = targetText.renderer.bounds.size.x/2 + 57;
			CanExecute = true;
		}
		
		if (MM.getAppid().Equals("9157") || 	
		    MM.getAppid().Equals("9177") || 	
		    MM.getAppid().Equals("9163") || 	
		    MM.getAppid().Equals("9047") ||	
		    MM.getAppid().Equals("9072") ||
		    MM.getAppid().Equals("9069") ||
		    MM.getAppid().Equals("9070") ||
			MM.getAppid().Equals("9071") ||
		    MM.getAppid().Equals("9156")
			){

			StartPlayInfo(yyy[Random.Range(0,yyy.Length)]);
		}else {
			StartPlayInfo(sss[Random.Range(0,sss.Length)]);
		}
	}
	
	public void StartPlayInfo(string Info)
	{
		targetText.GetComponent<SpriteText>().Text = Info;
		
		// The offset is half the rendered width plus a 57-unit margin, so a 200-wide line gives
		// Offset 157 and the mover travels from x 157 to -157.
		Offset = targetText.renderer.bounds.size.x/2 + 57;
		mover.localPosition = new Vector3(Offset,0,0);
		
		scrollBar.ClipItems();

		StartPlay = true;
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.R)){
			int index = Random.Range(0,sss.Length);
			Debug.Log("随机数  ::  "+index);
			StartPlayInfo(sss[index]);
		}
		if(Input.GetKeyDown(KeyCode.P))
		{
			StartPlay = false;
		}
		
		if(StartPlay){
			mover.localPosition += Vector3.left * Time.deltaTime * 20f;
			scrollBar.ClipItems();
			
			// At 20 units per second, that 314-unit sweep takes about 15.7 seconds before the
			// mover is rewound.
			if(mover.localPosition.x < -Offset)
			{
				mover.localPosition = new Vector3(Offset,0,0);
				scrollBar.ClipItems();
			}
		}
	}
}
