/*
 * Each frame sets the button material's alpha to the curve value at the current game time.
 */
using UnityEngine;

public class QuickBuyButton : MonoBehaviour
{
	public GameObject button;
	public AnimationCurve curve;
	
	bool change = true;
	
	void Start()
	{
	}
	void Update()
	{
		if(button != null)
		{
			button.renderer.material.SetColor("_Color",new Color(1,1,1,curve.Evaluate(Time.time)));
		}
	}
}
