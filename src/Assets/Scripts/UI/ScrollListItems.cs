/*
 * Looks up its UIScrollList on Start and keeps no result; Update is empty.
 */
using UnityEngine;

public class ScrollListItems : MonoBehaviour {
	
	public GameObject itemObj;
	
	void Start () {
		
		UIScrollList scrollList= transform.GetComponent<UIScrollList>();
		
	}
	
	void Update () {
	
	}
}
