/*
 * Shows one property row: an icon, a text value, and a bar made of segments that are switched on
 * in order.
 */
using UnityEngine;

public class PropertyBarItem : MonoBehaviour {

	public SpriteText additionValue;

	public GameObject[] progressHigh;

	public Renderer IconRenderer;
	
	public void SetPropertyBar(string value ,Texture2D icon ,int progress){
		IconRenderer.material.mainTexture = icon;
		additionValue.Text = value;
		// The clamp keeps the count inside the segment array. With 5 segments, a progress of 7
		// lights all 5 and a progress of -1 lights none.
		progress = Mathf.Clamp(progress,0,progressHigh.Length);
		for (int i = 0; i < progressHigh.Length; i++) {
			progressHigh[i].SetActive(i < progress);
		}
	}

}
