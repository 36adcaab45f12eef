/*
 * Places four copies of GunTarget as children at the corners of a width-by-height rectangle around
 * this object, mirrored so each copy faces its own corner. Awake caches the transform, Start
 * creates and mirrors the copies, and each Update redraws them with the rectangle pulsing.
 */
using UnityEngine;

public class UpgradeGunTarget : MonoBehaviour {

	public float width;
	public float height;
		
	
	Vector3 position;
	
	public Transform GunTarget;
	
	
	Transform  myTransform;
	Transform[] target = new Transform[4];
	
	
	/// <summary>
	/// Index order is 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left.
	/// </summary>
	void Draw()
	{
		Vector3 localPos = Vector3.zero;
		
		localPos.x = -width/2f;
		localPos.y = height/2f;
		target[0].localPosition = localPos;
			
		localPos.y = -height/2f;
		target[3].localPosition = localPos;
		
		localPos.x = width/2f;
		target[2].localPosition = localPos;
		
		localPos.y = height/2f;
		target[1].localPosition = localPos;
	}

	// Use this for initialization
	void Awake () {
		myTransform		= transform;
	}
	
	// Use this for initialization
	void Start () {
		position = myTransform.localPosition;
		
		for(int i = 0; i < 4; i++)
		{
			target[i] = Instantiate(GunTarget, myTransform.position, Quaternion.identity) as Transform;
			target[i].parent = myTransform;
		}
        
		// One scale value is flipped step by step: 1 gets x flipped, 2 both axes, 3 only y, and 0
		// stays as spawned.
		Vector3 localScale =  target[1].localScale;
		localScale.x = - localScale.x;
		target[1].localScale = localScale;
                
        localScale.y = -localScale.y;
        target[2].localScale = localScale;
        
        localScale.x = -localScale.x;
        target[3].localScale = localScale;
        
	}
	
	// Update is called once per frame
	void Update () {

		float w = width, h = height;
		// Both sides grow and shrink by up to one unit together, and the saved values are put back
		// after drawing so the offset never builds up.
		width += Mathf.Sin(Time.time * 3f);
		height += Mathf.Sin(Time.time * 3f);

		Draw();
		width = w; height = h;
	}

}
