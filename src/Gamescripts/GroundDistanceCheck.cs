/*
 * Snaps an object to the Ground layer once on Awake and then removes its own component.
 * Helicopters move their parent instead of themselves.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Misc/GroundDistanceCheck")]
public class GroundDistanceCheck : MonoBehaviour {

	private Transform myTransform;

	public bool isHelicopter;
	public bool useGroundLevelCheck = true;
	void Awake() {
		myTransform = transform;
		if (useGroundLevelCheck) {
			RaycastHit hit;
			hit = new RaycastHit();
			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			// Starting 100 units above the object lets the downward ray, up to 1000 units long,
			// find ground even when the object starts below it.
			Vector3 groundAdd = myTransform.position + new Vector3(0f, 100f, 0f);
			if (Physics.Raycast(groundAdd, Vector3.down, out hit, 1000, layerMask)) {
				if (!isHelicopter) {
					myTransform.position = hit.point + new Vector3(0f, GameSettings.characterGroundDistanceY, 0f);
				}
				else {
					if (myTransform.parent != null) {
						// The parent moves by the gap between the ground hit and this object's
						// height, bringing this child level with the ground.
						float adjustValue = hit.point.y - myTransform.position.y;
						myTransform.parent.position = myTransform.parent.position + new Vector3(0f, adjustValue, 0f);
					}
				}
			}
		}
		Destroy(myTransform.GetComponent<GroundDistanceCheck>());	
	}
}
