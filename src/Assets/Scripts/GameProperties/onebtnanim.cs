using UnityEngine;

// The "all equipment to top" button: pulses to draw the eye, and bounces when pressed.
public class onebtnanim : MonoBehaviour
{
	private Vector3 orgScale;

	void Awake()
	{
		orgScale = transform.localScale;
	}

	public void StartAnim()
	{
		transform.localScale = orgScale;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", orgScale * 1.1f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
	}

	public void ClickAnim()
	{
		transform.localScale = orgScale;
		iTween.PunchScale(gameObject, orgScale * 0.2f, 1);
	}
}
