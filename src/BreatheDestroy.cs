/*
 * Each time it is enabled, pulses a target's scale to 1.3 and back in an endless ping-pong iTween,
 * and when HideDestroyTime is positive deactivates a second target after that many seconds; both
 * targets default to this object.
 */
using UnityEngine;

public class BreatheDestroy : MonoBehaviour {
	
	public GameObject BreatheTarget;
	public GameObject DestroyTarget;
	public float HideDestroyTime = -1;
	public float speed = 1.6f;
	
	void Awake () {
		if(BreatheTarget == null)
			BreatheTarget = gameObject;
		if(DestroyTarget == null)
			DestroyTarget = gameObject;
	}
	
	void OnEnable()
	{
		iTween.ScaleTo(BreatheTarget, iTween.Hash("scale", Vector3.one*1.3f, "looptype", iTween.LoopType.pingPong, "speed", speed, "easetype", iTween.EaseType.easeOutCubic));
		if(HideDestroyTime > 0)
			Invoke("HideDestroyTarget",HideDestroyTime);
	}
	
	void HideDestroyTarget()
	{
		DestroyTarget.SetActive(false);
	}
}
