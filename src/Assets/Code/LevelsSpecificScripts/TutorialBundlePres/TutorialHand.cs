/*
 * Drives a tutorial pointer hand that keeps showing a tap or a drag on screen, working in the UI
 * camera's world space. ActivateHandOverButtonAnimation picks start and end points for the chosen
 * TutorialHandType. It then starts a chain of coroutines, each started by name: show, move, press
 * down, release, hide, then start the same cycle again, which loops until DeactivateHandAnimation
 * stops all coroutines. Update runs only while isActive is set and isPause is not; it turns the
 * hand away from a screen reference point, re-projects moving scene targets and advances the lerp
 * from startPoint to endPoint. Tap types press after they arrive, while ShootBazooka and DuckCover
 * press before moving and release on arrival, so they show as drags.
 */
using System.Collections;
using UnityEngine;


[AddComponentMenu("Troopers/Tutorial/TutorialHand")]
public class TutorialHand : MonoBehaviour
{
	/// <summary>
	/// Picks the start and end points, the screen point the hand faces away from, and whether the
	/// press comes after the move (taps) or before it (ShootBazooka and DuckCover drags).
	/// </summary>
	public enum TutorialHandType
	{
		HQButton,
		MapButton,
		ShootBazooka,
		DuckCover,
		Move,
		Shooting,
		forwardbutton
	}
	
	private Transform myTransform;
	
	public Transform hand;
	public Transform handShadow;
	public Transform touchParticle;
	public Transform swipeTrail;
	public Transform specialWeaponSight;
	
	/// <summary>
	/// Single touch-particle instance, created the first time InstantiateTouchParticle needs it and
	/// then moved and replayed on each tap.
	/// </summary>
	private Transform myTouchParticle;
	
	private GameObject uiCamera;
	/// <summary>
	/// Found by tag in Start; HQButton, MapButton and ShootBazooka read its button transforms, so
	/// they need it to be non-null.
	/// </summary>
	private InGameButtonsNew inGameButtonsNew;
	
	private TutorialHandType tutorialHandType;
	
	/// <summary>
	/// Captured in Start from the parents of hand and handShadow; the press scales the parents to
	/// these values times handPressFactor and the release restores them.
	/// </summary>
	private Vector3 handOriginalLocalScale;
	private Vector3 handShadowOriginalLocalScale;
	private Vector3 handShadowOriginalLocalPosition;
	
	/// <summary>
	/// Lerp progress per second: at 1.9 a move takes about 0.53 s; DuckCover multiplies by the
	/// swipe factor, 1.9 * 2 = 3.8, so about 0.26 s.
	/// </summary>
	private float handMoveAnimationSpeed = 1.9f;
	private float handMoveAnimationSpeedFactorSwipe = 2f;
	/// <summary>
	/// Scale used while pressed: 0.9 of the original parent scale.
	/// </summary>
	private float handPressFactor = 0.9f;
	
	private Vector3 startPoint;
	private Vector3 endPoint;
	/// <summary>
	/// Scene object whose screen position Update re-projects every frame for ShootBazooka, Move and
	/// Shooting, so the end point follows it as it or the main camera moves.
	/// </summary>
	private GameObject endPointGameObject;
	
	/// <summary>
	/// Move progress from 0 to 1; WaitToStarHandOverButtonAnimation resets it and Update clamps it
	/// to 1.
	/// </summary>
	private float lerpValue;
	
	private bool isActive;
	/// <summary>
	/// Public, and also cleared by WaitToShow, so a pause set by Pause lasts only until the loop's
	/// next show step.
	/// </summary>
	public bool isPause;
	private bool isMoveAnimation;
	
	/// <summary>
	/// Viewport offsets from the centre: HQButton starts at viewport (0.8, 0.4).
	/// </summary>
	private float hqAnimationStartXFromCenter = 0.3f;
	private float hqAnimationStartYFromCenter = -0.1f;
	
	/// <summary>
	/// MapButton starts at viewport (0.2, 0.25); forwardbutton reuses this Y offset and starts at
	/// (0.8, 0.25).
	/// </summary>
	private float mapAnimationStartXFromCenter = -0.3f;
	private float mapAnimationStartYFromCenter = -0.25f;
	
	
	private float farwardbtnAnimationStartXFromCenter= 0.3f;
	private GameObject forwardbtn;
	/// <summary>
	/// Offsets from the bottom-right corner, added to viewport x = 1: DuckCover starts at viewport
	/// (0.45, 0.75) and ends at (0.35, 0.25).
	/// </summary>
	private float duckCoverStartXFromBottomRightCorner = -0.55f;
	private float duckCoverStartYFromBottomRightCorner = 0.75f;
	
	private float duckCoverEndXFromBottomRightCorner = -0.65f;
	private float duckCoverEndYFromBottomRightCorner = 0.25f;
	
	/// <summary>
	/// Sideways bulge in world units added mid-swipe for DuckCover; the path swings up to 5 units
	/// toward negative X and back.
	/// </summary>
	private float duckCoverMoveXMaxDeviation = -5f;
	
	/// <summary>
	/// Move and Shooting both start at viewport (0.8, 0.6).
	/// </summary>
	private float moveStartXFromBottomRightCorner = -0.2f;
	private float moveStartYFromBottomRightCorner = 0.6f;
	
	private float shootingStartXFromBottomRightCorner = -0.2f;
	private float shootingStartYFromBottomRightCorner = 0.6f;
	
	/// <summary>
	/// Delays in seconds for the coroutine chain. For tap types one cycle runs: show at 0, move at
	/// 0.15, press 0.1 s after arrival, release 0.15 s later, hide 0.8 s after that, then show
	/// again after 0.65 s.
	/// </summary>
	private float delayWaitToStarHandOverButtonAnimation = 0.15f;
	private float delayWaitToAnimateDown = 0.3f;
	private float delayWaitToAnimateUp = 0.15f;
	private float delayWaitToShow = 0.65f;
	private float delayWaitToEndHandOverButtonAnimation = 0.8f;
	
	/// <summary>
	/// Resolves the UI camera and, only when a MapScreen object exists, the forward button that the
	/// forwardbutton type aims at; elsewhere forwardbtn stays null.
	/// </summary>
	private void Awake()
	{
		myTransform = transform;
		if(GameObject.Find("MapScreen")!= null)
		{
			MapScreenLogic f = GameObject.Find("MapScreen").GetComponentInChildren<MapScreenLogic>();
			forwardbtn=f.ForwardBtn;
			uiCamera =GameObject.Find("UICamera");
		}
		else
		{
			uiCamera = GameObject.FindGameObjectWithTag("UICamera");
		}
	}
	
	private void Start()
	{
		// The hand stays hidden until WaitToSetRendererOn turns it on.
		hand.renderer.enabled = false;
		handShadow.renderer.enabled = false;
		
		GameObject inGameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
		
		if(inGameButtons != null)
		{
			inGameButtonsNew = inGameButtons.GetComponent<InGameButtonsNew>();
		}
		
		// Scale and shadow offsets act on the parents, not on hand and handShadow themselves.
		handOriginalLocalScale = hand.parent.localScale;
		handShadowOriginalLocalScale = handShadow.parent.localScale;
		handShadowOriginalLocalPosition = handShadow.parent.localPosition;
		
		
	}
	
	/// <summary>
	/// Does work only between WaitToShow and DeactivateHandAnimation, and only while not paused.
	/// </summary>
	private void Update()
	{
		if(isActive && ! isPause)
		{
			switch (tutorialHandType)
			{
			case TutorialHandType.forwardbutton:
				// Each case builds a look target 10 units from the hand, in the direction away
				// from a reference point taken at the hand's depth, with z set from that point;
				// LookAt then turns the hand to point away from it. Here the reference is the
				// viewport centre.
				Vector3 forwardbuttonMid = uiCamera.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, myTransform.position.z - uiCamera.transform.position.z));
				Vector3 forwardbuttonNormalized = myTransform.position + (myTransform.position - forwardbuttonMid).normalized * 10f;
				forwardbuttonNormalized.z = forwardbuttonMid.z;
				
				myTransform.LookAt(forwardbuttonNormalized);
				break;
				
			case TutorialHandType.HQButton:
			case TutorialHandType.MapButton:
				Vector3 bottomLeftCorner = uiCamera.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, myTransform.position.z - uiCamera.transform.position.z));
				Vector3 middleNormalized = myTransform.position + (myTransform.position - bottomLeftCorner).normalized * 10f;
				middleNormalized.z = bottomLeftCorner.z;
				
				myTransform.LookAt(middleNormalized);
				break;
				
			case TutorialHandType.ShootBazooka:
				// The reference here is the bottom-left corner.
				Vector3 bottomLeftCornerForShowBazooka = uiCamera.camera.ViewportToWorldPoint(new Vector3(0f, 0f, myTransform.position.z - uiCamera.transform.position.z));
				Vector3 middleNormalizedForShowBazooka = myTransform.position + (myTransform.position - bottomLeftCornerForShowBazooka).normalized * 10f;
				middleNormalizedForShowBazooka.z = bottomLeftCornerForShowBazooka.z;
				
				myTransform.LookAt(middleNormalizedForShowBazooka);
				
				if(endPointGameObject != null)
				{
					// Maps the target's viewport position in the main camera onto the UI camera,
					// then forces z to startPoint.z so the lerp stays in the hand's plane.
					endPoint = uiCamera.camera.ViewportToWorldPoint(LevelStatics.myMainCamera.WorldToViewportPoint(endPointGameObject.transform.position));
					endPoint = new Vector3(endPoint.x, endPoint.y, startPoint.z);
				}
				break;
				
			case TutorialHandType.DuckCover:
				// The reference here is the bottom-right corner.
				Vector3 bottomRightCorner = uiCamera.camera.ViewportToWorldPoint(new Vector3(1f, 0f, myTransform.position.z - uiCamera.transform.position.z));
				Vector3 middleNormalized2 = myTransform.position + (myTransform.position - bottomRightCorner).normalized * 10f;
				middleNormalized2.z = bottomRightCorner.z;
				
				myTransform.LookAt(middleNormalized2);
				break;
				
			case TutorialHandType.Move:
			case TutorialHandType.Shooting:
				Vector3 bottomRightCornerForShowMove = uiCamera.camera.ViewportToWorldPoint(new Vector3(1f, 0f, myTransform.position.z - uiCamera.transform.position.z));
				Vector3 middleNormalizedForShowMove = myTransform.position + (myTransform.position - bottomRightCornerForShowMove).normalized * 10f;
				middleNormalizedForShowMove.z = bottomRightCornerForShowMove.z;
				
				myTransform.LookAt(middleNormalizedForShowMove);
				
				if(endPointGameObject != null)
				{
					endPoint = uiCamera.camera.ViewportToWorldPoint(LevelStatics.myMainCamera.WorldToViewportPoint(endPointGameObject.transform.position));
					endPoint = new Vector3(endPoint.x, endPoint.y, startPoint.z);
				}
				break;
			}
			
			if(isMoveAnimation)
			{
				// DuckCover advances twice as fast as the other types.
				lerpValue += Time.deltaTime * ((tutorialHandType == TutorialHandType.DuckCover) ? handMoveAnimationSpeed * handMoveAnimationSpeedFactorSwipe : handMoveAnimationSpeed);
				
				// Clearing isMoveAnimation here means the next stage is queued only once: tap
				// types press down, and drag types, which pressed before moving, release.
				if(lerpValue >= 1f)
				{
					isMoveAnimation = false;
					lerpValue = 1f;
					
					switch (tutorialHandType)
					{
					case TutorialHandType.forwardbutton:
						StartCoroutine("WaitToAnimateDown", 0.1f);
						break;
						
					case TutorialHandType.HQButton:
					case TutorialHandType.MapButton:
					case TutorialHandType.Move:
					case TutorialHandType.Shooting:
						StartCoroutine("WaitToAnimateDown", 0.1f);
						break;
						
					case TutorialHandType.ShootBazooka:
					case TutorialHandType.DuckCover:
						StartCoroutine("WaitToAnimateUp", 0.1f);
						break;
					}
				}
				
				Vector3 lerpPosition = Vector3.Lerp(startPoint, endPoint, lerpValue);
				
				// DuckCover bends the straight path sideways: X moves toward the deviation over
				// the first half and back over the second. At lerpValue 0.25, SmoothStep of 0.5
				// gives 0.5, so the offset is -2.5; at 0.5 it is the full -5; at 1 it is gone.
				if(tutorialHandType == TutorialHandType.DuckCover)
				{
					if(lerpValue <= 0.5f)
					{
						float smooth = Mathf.SmoothStep(0f, 1f, lerpValue * 2f);
						
						lerpPosition = new Vector3(Mathf.Lerp(lerpPosition.x, lerpPosition.x + duckCoverMoveXMaxDeviation, smooth), lerpPosition.y, lerpPosition.z);
					}
					else
					{
						float smooth = Mathf.SmoothStep(0f, 1f, (lerpValue - 0.5f) * 2f);
						
						lerpPosition = new Vector3(Mathf.Lerp(lerpPosition.x + duckCoverMoveXMaxDeviation, lerpPosition.x, smooth), lerpPosition.y, lerpPosition.z);
					}
				}
				
				myTransform.position = lerpPosition;
				
				// Keeps the sight facing world forward while the hand turns and moves.
				if(tutorialHandType == TutorialHandType.ShootBazooka && specialWeaponSight != null)
				{
					specialWeaponSight.rotation = Quaternion.LookRotation(Vector3.forward);
				}
			}
		}
	}
	
	/// <summary>
	/// Stops every queued stage, the repeating loop included, and hides hand, shadow and sight; it
	/// does not touch the touch particle.
	/// </summary>
	public void DeactivateHandAnimation()
	{
		StopAllCoroutines();
		
		isActive = false;
		isMoveAnimation = false;
		
		hand.renderer.enabled = false;
		handShadow.renderer.enabled = false;
		
		if(specialWeaponSight != null)
		{
			specialWeaponSight.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Sets up one hand type and starts its loop; points are in UI-camera world space with z taken
	/// from the hand. Coroutines from an earlier call are not stopped here, so call
	/// DeactivateHandAnimation first if a loop is already running.
	/// </summary>
	public void ActivateHandOverButtonAnimation(TutorialHandType tutorialHandType)
	{
		this.tutorialHandType = tutorialHandType;
		
		switch (this.tutorialHandType)
		{
		case TutorialHandType.forwardbutton :
			if(swipeTrail != null)
			{
				// Tap types hide the trail, so only drags leave a streak.
				swipeTrail.GetComponent<TrailRenderer>().enabled = false;
			}
			
			startPoint = uiCamera.camera.ViewportToWorldPoint(new Vector3(0.5f + farwardbtnAnimationStartXFromCenter, 0.5f + mapAnimationStartYFromCenter, myTransform.position.z - uiCamera.transform.position.z));
			// Valid only when Awake found the map screen; otherwise forwardbtn is null.
			endPoint = new Vector3(forwardbtn.transform.position.x,forwardbtn.transform.position.y, startPoint.z);
			
			StartCoroutine("WaitToShow", 0);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.HQButton:
			if(swipeTrail != null)
			{
				swipeTrail.GetComponent<TrailRenderer>().enabled = false;
			}
			
			// The shadow is mirrored to the negative of its original X for every type except
			// ShootBazooka.
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadow.parent.localPosition.y, handShadow.parent.localPosition.z);
			
			startPoint = uiCamera.camera.ViewportToWorldPoint(new Vector3(0.5f + hqAnimationStartXFromCenter, 0.5f + hqAnimationStartYFromCenter, myTransform.position.z - uiCamera.transform.position.z));
			// HQButton aims at the bazookaButton transform of InGameButtonsNew.
			endPoint = new Vector3(inGameButtonsNew.bazookaButton.position.x,inGameButtonsNew.bazookaButton.position.y, startPoint.z);
			
			StartCoroutine("WaitToShow", 0);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.MapButton:
			if(swipeTrail != null)
			{
				swipeTrail.GetComponent<TrailRenderer>().enabled = false;
			}
			
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadow.parent.localPosition.y, handShadow.parent.localPosition.z);
			
			startPoint = uiCamera.camera.ViewportToWorldPoint(new Vector3(0.5f + mapAnimationStartXFromCenter, 0.5f + mapAnimationStartYFromCenter, myTransform.position.z - uiCamera.transform.position.z));
			endPoint = new Vector3(inGameButtonsNew.mapButton.position.x,inGameButtonsNew.mapButton.position.y, startPoint.z);
			
			StartCoroutine("WaitToShow", 0);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.ShootBazooka:
			handShadow.parent.localPosition = new Vector3(handShadowOriginalLocalPosition.x, handShadow.parent.localPosition.y, handShadow.parent.localPosition.z);
			
			startPoint = new Vector3(inGameButtonsNew.bazookaButton.position.x,inGameButtonsNew.bazookaButton.position.y, myTransform.position.z);
			
			// If no object is tagged Tank, endPoint keeps its previous value.
			endPointGameObject = GameObject.FindGameObjectWithTag("Tank");
			
			if(endPointGameObject != null)
			{
				endPoint = uiCamera.camera.ViewportToWorldPoint(LevelStatics.myMainCamera.WorldToViewportPoint(endPointGameObject.transform.position));
				endPoint = new Vector3(endPoint.x, endPoint.y, startPoint.z);
			}
			
			StartCoroutine("WaitToShow", 0);
			// Drags press down at 0.3 s, before the move starts at 0.45 s; Update triggers the
			// release on arrival.
			StartCoroutine("WaitToAnimateDown", delayWaitToAnimateDown);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToAnimateDown + delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.DuckCover:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadow.parent.localPosition.y, handShadow.parent.localPosition.z);
			
			startPoint = uiCamera.camera.ViewportToWorldPoint(new Vector3(1f + duckCoverStartXFromBottomRightCorner, duckCoverStartYFromBottomRightCorner, myTransform.position.z - uiCamera.transform.position.z));
			// A fixed on-screen swipe with no scene target; the next line replaces z with
			// startPoint.z.
			endPoint = uiCamera.camera.ViewportToWorldPoint(new Vector3(1f + duckCoverEndXFromBottomRightCorner, duckCoverEndYFromBottomRightCorner, myTransform.position.z));
			endPoint = new Vector3(endPoint.x, endPoint.y, startPoint.z);
			
			StartCoroutine("WaitToShow", 0);
			StartCoroutine("WaitToAnimateDown", delayWaitToAnimateDown);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToAnimateDown + delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.Move:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadow.parent.localPosition.y, handShadow.parent.localPosition.z);
			
			startPoint = uiCamera.camera.ViewportToWorldPoint(new Vector3(1f + moveStartXFromBottomRightCorner, moveStartYFromBottomRightCorner, myTransform.position.z - uiCamera.transform.position.z));
			
			endPointGameObject = GameObject.Find("TutorialPoint_Move");
			
			if(endPointGameObject != null)
			{
				endPoint = uiCamera.camera.ViewportToWorldPoint(LevelStatics.myMainCamera.WorldToViewportPoint(endPointGameObject.transform.position));
				endPoint = new Vector3(endPoint.x, endPoint.y, startPoint.z);
			}
			
			StartCoroutine("WaitToShow", 0);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.Shooting:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadow.parent.localPosition.y, handShadow.parent.localPosition.z);
			
			startPoint = uiCamera.camera.ViewportToWorldPoint(new Vector3(1f + shootingStartXFromBottomRightCorner, shootingStartYFromBottomRightCorner, myTransform.position.z - uiCamera.transform.position.z));
			
			// If this path is not found, endPoint keeps its previous value.
			endPointGameObject = GameObject.Find("Target_board_enemy_rail/Target_board_enemy2");
			
			if(endPointGameObject != null)
			{
				endPoint = uiCamera.camera.ViewportToWorldPoint(LevelStatics.myMainCamera.WorldToViewportPoint(endPointGameObject.transform.position));
				endPoint = new Vector3(endPoint.x, endPoint.y, startPoint.z);
			}
			
			StartCoroutine("WaitToShow", 0);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToStarHandOverButtonAnimation);
			
			break;
		}
		
		// Set at once, so the hand is already at the start when WaitToShow makes it visible.
		myTransform.position = startPoint;
	}
	
	/// <summary>
	/// Starts the move from lerpValue 0; Update does the rest.
	/// </summary>
	private IEnumerator WaitToStarHandOverButtonAnimation(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		lerpValue = 0f;
		isMoveAnimation = true;
	}
	
	/// <summary>
	/// Turns Update back on and clears isPause, then shows the hand after a fixed-update step.
	/// </summary>
	private IEnumerator WaitToShow(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		isActive = true;
		isPause = false;
		
		StartCoroutine("WaitToSetRendererOn");
	}
	
	/// <summary>
	/// Renderers come on only after the next fixed update has passed.
	/// </summary>
	private IEnumerator WaitToSetRendererOn()
	{
		yield return new WaitForFixedUpdate();
		
		hand.renderer.enabled = true;
		handShadow.renderer.enabled = true;
	}
	
	/// <summary>
	/// Press stage: shrinks the hand and shadow parents and shifts the shadow. Tap types play the
	/// touch particle and queue the release, while drags show the sight or the trail and wait for
	/// Update to release them on arrival.
	/// </summary>
	private IEnumerator WaitToAnimateDown(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		hand.parent.localScale = handOriginalLocalScale * handPressFactor;
		handShadow.parent.localScale = handShadowOriginalLocalScale * handPressFactor;
		
		
		// The shift of (+1.2, +0.6) is relative to the current shadow position; the release and
		// end stages reset it, except for forwardbutton, where WaitToAnimateUp subtracts the same
		// amount.
		handShadow.parent.localPosition = new Vector3(handShadow.parent.localPosition.x + 1.2f, handShadow.parent.localPosition.y + 0.6f, handShadow.parent.localPosition.z);
		
		switch (tutorialHandType)
		{
		case TutorialHandType.forwardbutton:
			InstantiateTouchParticle();
			StartCoroutine("WaitToAnimateUp", delayWaitToAnimateUp);
			break;
			
		case TutorialHandType.HQButton:
		case TutorialHandType.MapButton:
		case TutorialHandType.Move:
		case TutorialHandType.Shooting:
			InstantiateTouchParticle();
			StartCoroutine("WaitToAnimateUp", delayWaitToAnimateUp);
			break;
			
		case TutorialHandType.ShootBazooka:
			if(specialWeaponSight != null)
			{
				specialWeaponSight.renderer.enabled = true;
				specialWeaponSight.rotation = Quaternion.LookRotation(Vector3.forward);
			}
			
			if(swipeTrail != null)
			{
				swipeTrail.GetComponent<TrailRenderer>().enabled = true;
			}
			break;
			
		case TutorialHandType.DuckCover:
			if(swipeTrail != null)
			{
				swipeTrail.GetComponent<TrailRenderer>().enabled = true;
			}
			break;
		}
	}
	
	/// <summary>
	/// Release stage: restores parent scales, puts the shadow back for each type, turns off drag
	/// visuals and queues the end stage 0.8 s later.
	/// </summary>
	private IEnumerator WaitToAnimateUp(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		hand.parent.localScale = handOriginalLocalScale;
		handShadow.parent.localScale = handShadowOriginalLocalScale;
		
		switch (tutorialHandType)
		{
		case TutorialHandType.forwardbutton:
			handShadow.parent.localPosition = new Vector3(handShadow.parent.localPosition.x - 1.2f, handShadow.parent.localPosition.y - 0.6f, handShadow.parent.localPosition.z);
			break;
			
		case TutorialHandType.HQButton:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			break;
			
		case TutorialHandType.MapButton:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			break;
			
		case TutorialHandType.ShootBazooka:
			if(specialWeaponSight != null)
			{
				specialWeaponSight.renderer.enabled = false;
			}
			
			handShadow.parent.localPosition = new Vector3(handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			
			if(swipeTrail != null)
			{
				swipeTrail.GetComponent<TrailRenderer>().enabled = false;
			}
			break;
			
		case TutorialHandType.DuckCover:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			
			if(swipeTrail != null)
			{
				swipeTrail.GetComponent<TrailRenderer>().enabled = false;
			}
			break;
			
		case TutorialHandType.Move:
		case TutorialHandType.Shooting:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			break;
		}
		
		StartCoroutine("WaitToEndHandOverButtonAnimation", delayWaitToEndHandOverButtonAnimation);
	}
	
	/// <summary>
	/// End of one cycle: hides the hand, returns it to startPoint and queues the next cycle with
	/// the same relative delays as ActivateHandOverButtonAnimation, shifted by 0.65 s.
	/// </summary>
	private IEnumerator WaitToEndHandOverButtonAnimation(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		hand.renderer.enabled = false;
		handShadow.renderer.enabled = false;
		
		myTransform.position = startPoint;
		
		switch (tutorialHandType)
		{
		case TutorialHandType.forwardbutton:
			StartCoroutine("WaitToShow", delayWaitToShow);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToShow + delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.HQButton:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			
			StartCoroutine("WaitToShow", delayWaitToShow);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToShow + delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.MapButton:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			
			StartCoroutine("WaitToShow", delayWaitToShow);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToShow + delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.ShootBazooka:
			handShadow.parent.localPosition = new Vector3(handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			
			if(swipeTrail != null)
			{
				swipeTrail.GetComponent<TrailRenderer>().enabled = false;
			}
			
			StartCoroutine("WaitToShow", delayWaitToShow);
			// Drags again press before moving: show at 0.65 s, press at 0.95 s, move at 1.1 s.
			StartCoroutine("WaitToAnimateDown", delayWaitToShow + delayWaitToAnimateDown);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToShow + delayWaitToAnimateDown + delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.DuckCover:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			
			if(swipeTrail != null)
			{
				swipeTrail.GetComponent<TrailRenderer>().enabled = false;
			}
			
			StartCoroutine("WaitToShow", delayWaitToShow);
			StartCoroutine("WaitToAnimateDown", delayWaitToShow + delayWaitToAnimateDown);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToShow + delayWaitToAnimateDown + delayWaitToStarHandOverButtonAnimation);
			
			break;
			
		case TutorialHandType.Move:
		case TutorialHandType.Shooting:
			handShadow.parent.localPosition = new Vector3(- handShadowOriginalLocalPosition.x, handShadowOriginalLocalPosition.y, handShadowOriginalLocalPosition.z);
			
			StartCoroutine("WaitToShow", delayWaitToShow);
			StartCoroutine("WaitToStarHandOverButtonAnimation", delayWaitToShow + delayWaitToStarHandOverButtonAnimation);
			
			break;
		}
	}
	
	/// <summary>
	/// Creates the particle once, then moves and replays it each time; it sits 30 units further
	/// along z than the hand.
	/// </summary>
	private void InstantiateTouchParticle()
	{
		if(myTouchParticle == null)
		{
			myTouchParticle = Instantiate(touchParticle, myTransform.position + new Vector3(0f, 0f, 30f), touchParticle.rotation) as Transform;
		}
		
		if(myTouchParticle != null)
		{
			myTouchParticle.position = myTransform.position + new Vector3(0f, 0f, 30f);
			
			if(myTouchParticle.particleSystem != null)
			{
				myTouchParticle.particleSystem.Play();
			}
		}
	}
	
	/// <summary>
	/// Halts only Update; queued coroutines keep running. Hand and shadow are hidden, and the
	/// particle parked at (999, 999, 999), only when a touch particle with a ParticleSystem exists.
	/// </summary>
	public void Pause()
	{
		isPause = true;
		
		if(myTouchParticle != null && myTouchParticle.particleSystem != null)
		{
			myTouchParticle.position = new Vector3(999f, 999f, 999f);
			hand.renderer.enabled = false;
			handShadow.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Does not turn the renderers back on; WaitToShow does that on the next cycle.
	/// </summary>
	public void Unpause()
	{
		isPause = false;
	}
}
