/*
 * Sets the scroll list's viewable area to 91.5% by 90% of the screen.
 */
using UnityEngine;

public class ScrollListSize : MonoBehaviour {

	void Start () {

		transform.GetComponent<UIScrollList>().viewableArea = new Vector2(Screen.width * 0.915f,Screen.height * 0.9f);

	}

	void Update () {
	
	}
}
