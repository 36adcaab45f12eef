/*
 * Runs a step-by-step UI tutorial on top of the squad and specialist screens. Awake instantiates
 * the overlay prefab, caches its parts and hides it. Each StartNextTask call then runs NextTask
 * for the current stageTask. That call rearranges scene objects, moves the hint panel, and finally
 * hands a target point to InitHand, which loops a hand animation toward it. stageTask is shared by
 * NextTask, InitHand and Update, and it advances by one after each stage.
 */
using UnityEngine;
using System.Collections;

public class TutorialNew : MonoBehaviour {

	public static bool Tutorialing = false;
	/// <summary>
	/// Indexes both the switch in NextTask and EndHandPoints, so it selects the stage and the hand
	/// target together.
	/// </summary>
	public int stageTask;
	public GameObject tutorialNewPrefab;
	private Transform tutorialNew;
	private Transform tutorialHand;
	private Transform touchParticle;
	private Transform tutorialBlack;
	private Transform DepictBase;
	public Camera UIcamera;
	public Camera Maincamera;
	private Transform[] ClickObjs = new Transform[5];
	
	private Vector3 startHandPoint;
	private Vector3 direction = Vector3.zero;
	private Vector3 endHandPoint;
	/// <summary>
	/// Hand end positions for stages 0 to 4, assigned to transform.position in AnimationHand.
	/// </summary>
	Vector3[] EndHandPoints = new Vector3[]{new Vector3(13,-20,1),new Vector3(115f,-50f,1f),new Vector3(120f,0,1f),new Vector3(115f,-5f,1f),new Vector3(125f,-80f,1f)};
	/// <summary>
	/// Multiplies elapsed time to give the lerp factor, so a value of 2 moves the hand from start
	/// to end in half a second.
	/// </summary>
	float speed = 2f;
	bool isMove = false;
	float startTime;
	
	public static TutorialNew Instance = null;
	// Use this for initialization
	void Awake () {
		Instance = this;

		// Every overlay part below is found by child name, so renaming children in the prefab
		// breaks these lookups.
		tutorialNew = ((GameObject)GameObject.Instantiate (tutorialNewPrefab)).transform;

		tutorialHand = tutorialNew.FindChild("TutorialHandNew");
		touchParticle = tutorialNew.FindChild("Particle_tutorial_touch");
		tutorialBlack = tutorialNew.FindChild("BackButton");
		ClickObjs[0] = tutorialNew.FindChild("Tutorialgroove1");
		
		
		DepictBase = tutorialNew.FindChild("DepictBase");
		DepictBase.gameObject.SetActive(false);
		// These assignments replace whatever cameras were set in the inspector.
		Maincamera = GameObject.Find("Main Camera").camera;
		UIcamera = GameObject.FindGameObjectWithTag("UICamera").camera;
		
		tutorialNew.gameObject.SetActive(false);
		
		// Each Awake marks the grenadier as permanently bought, stores SpecialData through
		// LocalDataManager, and then calls SaveSystem.Save.
		PlayerPurchasedStuff.ItemType _type = PlayerPurchasedStuff.ItemType.grenadier;
		SpecialData.GetInstance().BuySpecialForever(_type);
		LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance());
		SaveSystem.Save();

	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.I)){
			InitHand(EndHandPoints[stageTask]);
		}
		if(Input.GetKeyDown(KeyCode.N)){
			StartNextTask(1f);
		}
	}
	
	public void StartNextTask(float _delay){
		StartCoroutine(NextTask(_delay));
	}
	
	/// <summary>
	/// Stage 0 is the only stage that waits the given delay. The later stages yield
	/// WaitForSeconds(0f) before the hand starts.
	/// </summary>
	public IEnumerator NextTask(float _delay){
		
		Debug.Log("下一个引导："+stageTask + " ; " + _delay );
		
		tutorialHand.gameObject.SetActive(false);
		
		switch(stageTask)
		{
		case 0:
			tutorialNew.gameObject.SetActive(true);
			yield return new WaitForSeconds(_delay);
			tutorialHand.gameObject.SetActive(true);
			tutorialHand.localEulerAngles = new Vector3(0f,0f,35f);
			
			GameObject _groove1 = GameObject.Find("SquadUI/3Delements/groove1");
			// Pushing objects along negative z here and in later stages brings them in front of
			// the overlay so they stay clickable. Later stages undo each offset.
			GameObject.Find("groove1Button").transform.localPosition += new Vector3(0f,0f,-780f);
			
			_groove1.SetActive(false);
			// The main camera animation is stopped before groove1's position is projected for the
			// click marker.
			Maincamera.animation.enabled = false;
			
			ClickObjs[0].position = WorldToScreen(_groove1.transform.position);
			ClickObjs[0].gameObject.SetActive(true);
			tutorialBlack.renderer.enabled = true;
			DepictBase.gameObject.SetActive(true);
			DepictBase.localPosition = new Vector3(-40f,55f,0f);
			
			DepictBase.FindChild("text").GetComponent<SpriteText>().Text = "装备强力的特种部队来提高自己的战力\n点击装备选择特种部队进行装备";
			direction = new Vector3(30,-30,0);
			
			break;
		case 1:
			// groove1 was deactivated in stage 0, and GameObject.Find does not return inactive
			// objects, so it is reached through its parent's FindChild instead.
			GameObject _groove11 = GameObject.Find("SquadUI/3Delements").transform.FindChild("groove1").gameObject;
			GameObject.Find("groove1Button").transform.localPosition = Vector3.zero;
			
			_groove11.SetActive(true);
			Maincamera.animation.enabled = true;
			
			ClickObjs[0].gameObject.SetActive(false);
			
			GameObject teamwork = GameObject.Find("SpecialistsPrefab(Clone)/BuySection/teamwork");
			teamwork.transform.localPosition += new Vector3(0f,0f,-380f);
			tutorialHand.localEulerAngles = new Vector3(0f,0f,-35f);
			DepictBase.localPosition = new Vector3(-30,-40f,0f);
			
			DepictBase.FindChild("text").GetComponent<SpriteText>().Text = "不同的特种部队作为队长上阵时会有不同的能力，搭配不同的特种兵上阵时也会获得更加强力的能力，点击队长技能可查看详细介绍";
			
			direction = new Vector3(-30,-30,0);
			
			yield return new WaitForSeconds(0f);
			break;
		case 2:
			DepictBase.gameObject.SetActive(false);
			DepictBase.FindChild("text").GetComponent<SpriteText>().Text = "点击空白关闭窗口";
			DepictBase.localPosition = new Vector3(-136f,20f,0f);
			GameObject teamwork1  = GameObject.Find("SpecialistsPrefab(Clone)/BuySection/teamwork");
			// Subtracting the negative offset restores teamwork to where it was before stage 1
			// moved it.
			teamwork1.transform.localPosition -= new Vector3(0f,0f,-380f);
			
			tutorialBlack.gameObject.SetActive(false);
			direction = new Vector3(-30,-30,0);
			tutorialHand.localEulerAngles = new Vector3(0f,0f,-35f);
			
			yield return new WaitForSeconds(0f);
			break;
		case 3:
			tutorialBlack.gameObject.SetActive(true);
			tutorialBlack.renderer.enabled = true;
			GameObject Equip = GameObject.Find("SpecialistsPrefab(Clone)/BuySection/RightSide").transform.FindChild("Equip").gameObject;
			Equip.transform.localPosition += new Vector3(0f,0f,-280f);	
			
			DepictBase.gameObject.SetActive(true);
			DepictBase.localPosition = new Vector3(-40,50f,0f);
			DepictBase.FindChild("text").GetComponent<SpriteText>().Text = "我们已经为您解锁了榴弹兵快带领他去完成任务吧,点击装备";
			direction = new Vector3(-30,-30,0);
			tutorialHand.localEulerAngles = new Vector3(0f,0f,-35f);
			
			yield return new WaitForSeconds(0f);
			break;
		case 4:
			GameObject ArrowForward = GameObject.Find("SquadUI/2Delements/Forward/ArrowForward");
			ArrowForward.transform.localPosition += new Vector3(0f,0f,-840f);
			
			DepictBase.gameObject.SetActive(false);
			
			direction = new Vector3(-30,-30,0);
			yield return new WaitForSeconds(0f);
			break;
		case 5:
			break;
		default:
			break;
		}
		
		// The hand always starts after the stage's scene changes, and stageTask is then
		// incremented for the next call.
		InitHand(EndHandPoints[stageTask]);
		
		stageTask ++ ;
	}
	
	/// <summary>
	/// For stages 0 to 3 the hand starts at the end point plus direction. For stage 0 that gives
	/// (13,-20,1)+(30,-30,0)=(43,-50,1). Stage 4 uses a fixed offset and mirrors the hand. Later
	/// stages keep the previous start point.
	/// </summary>
	void InitHand(Vector3 _endPoint){
		endHandPoint = _endPoint;
		if(stageTask < 4)
			startHandPoint = _endPoint + direction;
		else if(stageTask == 4)
		{
			startHandPoint = _endPoint + new Vector3(-30,30,0);
			tutorialHand.localEulerAngles = new Vector3(0f,0f,-135f);
			tutorialHand.localScale = new Vector3(-1f,1f,1f);
		}
		touchParticle.transform.position = _endPoint + new Vector3(0f,0f,3f);
		startTime = Time.time;
		isMove = true;
		// Stopping coroutines ends any earlier AnimationHand loop, so only one loop drives the
		// hand.
		StopAllCoroutines();
		StartCoroutine(AnimationHand());
	}
	
	IEnumerator AnimationHand(){
		tutorialHand.gameObject.SetActive(true);
		// isMove is only ever set to true, so the loop ends only when StopAllCoroutines runs in
		// InitHand or HideHand.
		while(isMove){
			float progress = (Time.time - startTime) * speed;
			tutorialHand.transform.position = Vector3.Lerp(startHandPoint,endHandPoint,progress);
			// Once the hand arrives, it plays the touch particle, pulses the hand scale, hides it
			// for 0.5 s, and restarts from startHandPoint. One full cycle takes about 2 s at speed
			// 2.
			if(progress >= 1f){
				
				touchParticle.particleSystem.Play();
				tutorialHand.transform.FindChild("Hand").localScale = Vector3.one * 1.3f;
				yield return new WaitForSeconds(0.3f);
				tutorialHand.transform.FindChild("Hand").localScale = Vector3.one * 1.4f;
				yield return new WaitForSeconds(0.7f);
				tutorialHand.gameObject.SetActive(false);
				yield return new WaitForSeconds(0.5f);
				startTime = Time.time;
				tutorialHand.transform.position = startHandPoint;
				tutorialHand.gameObject.SetActive(true);
			}
			yield return 0;
		}
	}
	
	/// <summary>
	/// This hides the hand, the particle and the dark overlay but leaves stageTask unchanged, so
	/// the next NextTask call continues from the same stage.
	/// </summary>
	public void HideHand(){
		StopAllCoroutines();
		
		tutorialHand.gameObject.SetActive(false);
		touchParticle.gameObject.SetActive(false);
		
		tutorialBlack.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The target is projected to screen space through the main camera, then back into world space
	/// through the UI camera at depth 5, so a UI object placed there appears over the target.
	/// </summary>
	public Vector3 WorldToScreen( Vector3 _target)
	{
		Vector3 _source = Vector3.zero;
		Vector3 p1 = Maincamera.WorldToScreenPoint(_target);
		p1.z = 5;
		_source = UIcamera.ScreenToWorldPoint(p1);
		return _source;
	}
}
