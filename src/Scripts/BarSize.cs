using UnityEngine;

public class BarSize : MonoBehaviour
{
    public float size;
    private float zoom;
		
	// Use this for initialization
	void Start () {
        zoom = 6.1f;
	}
	
	public void SetColor(Color c){
		renderer.material.SetColor("_Color", c);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.localPosition;
		// Position moves 5 units per unit of scale. Size 0 gives x -4 and scale 0; size 1 gives x
		// 26.5 and scale 6.1 once Start has set zoom.
		pos.x = ((5f * size) * zoom) - 4f;
		transform.localPosition = pos;
		
		Vector3 scale = transform.localScale;
		scale.x = size * zoom;
		transform.localScale = scale;
	}	
}
