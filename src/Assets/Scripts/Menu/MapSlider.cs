/*
 * Lets the player swipe between four world slides on the map screen. Start measures how wide the
 * screen is in world units and lays the slides out that far apart. Update then follows the
 * pointer: it drags slideGroup while the pointer is held, and on release it snaps to the next,
 * previous or same slide through ChangeSlide, which tweens slideGroup to a computed x. Input is
 * ignored while the top bar is not on the map screen, while a listed popup or a RecommendLogic
 * dialog exists, or while the tutorial hand shows. activeSlide is the shared state, and
 * MapScreenLogic.SlideChanged is told of every change.
 */
using System;
using UnityEngine;

public class MapSlider : MonoBehaviour {
	
	private const int WORLD_COUNT = 4;
	private const int SLIDE_COUNT = 5;
	
	private const float slideSize = 10.0f;
	
	public Transform slideGroup;
	
	private GameObject topBar;
	private TopBarLogic topBarLogic;
	
	private bool startedMove = false;
	
	/// <summary>
	/// Drag in world units added up since the press; slideGroup only starts to follow once its
	/// magnitude passes 2.
	/// </summary>
	private float moveAmount = 0;
	private Vector2 sliderStart = new Vector2(0,0);
	private Vector2 lastPos = new Vector2(0,0);
	
	private bool disableDrag = true;
	private bool disableDelta = true;

	private Camera myCamera;
	private int activeSlide = 0;
	
	private bool wasDown = false;

	private float screenWidth;
	
	public MapScreenLogic mapScreenLogic;

    private float moveDis = 0.0f;
	private void Start () {

		topBar = transform.parent.GetComponent<MapScreenLogic>().topBar;
		myCamera = CameraSelector.GetOrtho();
        topBarLogic = topBar.GetComponent<TopBarLogic>();

		// Visible world width: with an orthographic camera, the x distance between the screen's
		// left and right edges.
		screenWidth = Mathf.Abs(myCamera.ScreenToWorldPoint(Vector3.zero).x - myCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x);

        Vector3 pos = new Vector3(screenWidth, 0, 0);
		slideGroup.FindChild("World2").localPosition = pos;
		pos.x = screenWidth*2;
		slideGroup.FindChild("World3").localPosition = pos;
		pos.x = screenWidth*3;
		slideGroup.FindChild("World4").localPosition = pos;
	}
	private float lastX;
	private float delta;
	void Update() {
		
		if(topBarLogic.GetState() != TopBarLogic.TopBarState.MapScreen || topBarLogic.IsRealMoneyMenuActive()) return;

		if(GameObject.Find("TTA_Ad") != null
			|| GameObject.Find("EventDlgPrefab(Clone)") != null
			|| GameObject.Find("Sevendaybuy(Clone)") != null
			|| GameObject.Find("TutorialHand(Clone)") != null
			|| GameObject.Find("LuckyGuess(Clone)") != null
			|| GameObject.Find("BonusUnlockPrefabNew(Clone)")
			|| GameObject.Find("AddUpPay(Clone)") != null
			|| RecommendLogic.Instance != null){
			return;
		}

		if(transform.parent.GetComponent<MapScreenLogic>().isShowTutorHand) return;

		if(Pointer.IsPointerDown() == false)
		{
			disableDrag = true;
		}
		else
		{
			disableDrag = false;
		}
		
		Vector2 pos = Vector2.zero;
		if(Pointer.Count() > 0)
		{
			pos = Pointer.Position(0);
			if(disableDrag == false)
			{
				if (lastX >= 0)
				{
					// Positive when the pointer moves left. It is kept after release, so the last
					// frame's movement can act as a flick below.
					delta = lastX - pos.x;
				}
			}

			lastX = pos.x;
		}
	
		// A flick after release: with Screen.width 1000, a last-frame move of more than 10 pixels
		// turns the slide. This only happens if the drag began outside the top bar and side
		// panels, which leaves disableDelta false.
		if(delta > Screen.width*0.01f && disableDrag && !disableDelta)
		{
			ChangeSlideToRight();
			delta = 0;
			wasDown = false;
			return;
		}
		if(delta < -Screen.width*0.01f && disableDrag && !disableDelta)
		{
			ChangeSlideToLeft();
			delta = 0;
			wasDown = false;
			return;
		}
		
		// Drag handling runs only on frames where the pointer moved. pos stays zero when Pointer
		// reports no pointers.
		if(Pointer.IsPointerDown() && pos != lastPos)
		{
			int layerMask = 1 << LayerMask.NameToLayer("Gui") | 1 << LayerMask.NameToLayer("MenuBackground");
			
			RaycastHit hit;
			Ray ray = myCamera.ScreenPointToRay(new Vector3(pos.x, pos.y));

			Physics.Raycast(ray, out hit, 1000, layerMask);
			
			float screenWidth2 = screenWidth;
			
			// Turns pixel movement into world units and halves it, so the group moves half as far
			// as the finger.
			float orthographicSizeValue = (screenWidth2/Screen.width)*0.5f;

			if(wasDown)
			{
				float newX = (pos.x - lastPos.x)*orthographicSizeValue;
				moveAmount += newX;
				
				float moveAmountNoDen = moveAmount;
				if(Mathf.Abs(moveAmountNoDen) > 2.0f)
				{
					startedMove = true;
				}
				
				// Movement inside the 2-unit dead zone is counted but never applied to the group.
				if(startedMove)
				{
					slideGroup.transform.localPosition += new Vector3(newX, 0, 0);
				}
			}
			
			Transform sideBg = transform.parent.FindChild("Side/SideBG");
			if(!transform.parent.FindChild("Side/SideBG").gameObject.active)
			{
				sideBg = transform.parent.FindChild("SideZombie/SideBG");
			}
			Transform topbarBg = GameObject.Find("TopBar/BGStripe/Center/BGCenter").transform;
			Vector3 bg1Min = topbarBg.position - topbarBg.collider.bounds.size/2;
			Vector3 bg1Max = topbarBg.position + topbarBg.collider.bounds.size/2;
			Vector3 sBgMin = sideBg.position - sideBg.collider.bounds.size/2;
			Vector3 sBgMax = sideBg.position + sideBg.collider.bounds.size/2;

			// The x bounds are stretched 1000 units to the right. A press inside either background
			// leaves wasDown unset and sets disableDelta, so neither the release snap nor the
			// flick fires for it.
			if(!((hit.point.x > sBgMin.x && hit.point.x < sBgMax.x + 1000 &&
				hit.point.y > sBgMin.y && hit.point.y < sBgMax.y) ||
				(hit.point.x > bg1Min.x && hit.point.x < bg1Max.x + 1000 &&
				hit.point.y > bg1Min.y && hit.point.y < bg1Max.y)) )
			{
				wasDown = true;	
			    disableDelta = false;
			}
            else
			{
			    disableDelta = true;
			}

            lastPos = pos;

		}
		
		if(Pointer.IsPointerDown() == false)
		{
			if(wasDown)
			{
				mapScreenLogic.ClickBackround();

				// Positive when the group has moved left since the press. With Screen.width 800
				// the limit is 10: more than 10 to the left picks the next slide, more than 10 to
				// the right the previous one, and anything less re-centres the current slide.
				float movementInSlides = sliderStart.x - slideGroup.transform.localPosition.x;

				float limit = (Screen.width / 80.0f);

				if(movementInSlides > limit)
				{
					ChangeSlideToRight();
				}
				else if(movementInSlides < -limit)
				{
					ChangeSlideToLeft();
				}
				else
				{
					ChangeSlide(activeSlide, false);
				}
			}
			
			// Taken after the snap tween has started, so the next drag is measured from wherever
			// the group is at this moment.
			sliderStart = slideGroup.transform.localPosition;
			
			startedMove = false;
			
			moveAmount = 0;
			wasDown = false;
		}
	}

    public void ChangeSlideToLeft()
    {
        // Keeps the index at 0 or above; at the first slide the current slide is re-centred
        // instead.
        if(activeSlide >= 1)
        {
            ChangeSlide(activeSlide - 1, false);
            
        }
        else
        {
            ChangeSlide(activeSlide, false);
        }
    }

    public void ChangeSlideToRight()
    {
        // Keeps the index at WORLD_COUNT - 1 (3) or below; at the last slide it re-centres.
        if (activeSlide < WORLD_COUNT - 1)
        {
			ChangeSlide(activeSlide + 1, false);
        }
        else
        {
            ChangeSlide(activeSlide, false);
        }
    }

	private void ChangeSlide(int toSlide, bool fast)
	{
		mapScreenLogic.SlideChanged(toSlide, activeSlide);

		activeSlide = toSlide;

        // Slide 0 sits at (269.091 - screenWidth)/2, and each later slide is one screenWidth
        // further left. For example, screenWidth 20 and slide 2 give 124.5455 - 40 = 84.5455.
        // moveDis is 0 and is never changed in this class.
        float x = (269.091f - screenWidth) / 2 - activeSlide * screenWidth + moveDis;

		float speed = 0.5f;
		// A time of zero makes the tween jump straight to x.
		if(fast) speed = 0.0f;
		
        iTween.MoveTo(slideGroup.gameObject, iTween.Hash("x", x, "easeType", "easeOutCubic", "time", speed, "isLocal", true));
		
	}
	
	
	/// <summary>
	/// Places slideGroup at once with no tween, and also resets y to 0 and z to 229.72.
	/// </summary>
	public void ChangeSlideForce(int slide)
	{
		mapScreenLogic.SlideChanged(slide, activeSlide);
		
		activeSlide = slide;

        float x = (269.091f - screenWidth)/2 - activeSlide * screenWidth + moveDis ;
        float y = 0;
		
		slideGroup.localPosition = new Vector3(x, y, 229.72f);
	}
	
	public void ShowCurrentSlide()
	{
		ChangeSlide(activeSlide, true);
	}
}
