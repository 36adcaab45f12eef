/*
 * Component whose private ClosePanel destroys the GameObject it sits on.
 */
using UnityEngine;

public class ChargeRank : MonoBehaviour
{
	public ChargeRank ()
	{
	}
	
	void Start () {
		
	}
	
	private void ClosePanel(){
		GameObject.Destroy(this.gameObject);
	}
	
}
