/*
 * A collectable that a Soldier-tagged collider picks up. The pickup awards WMD command points,
 * records the ID for one-time pickups, plays a sound and effect, and destroys the object. One-time
 * pickups already recorded in WMDs remove themselves at start.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Collectables/WMD")]
public class WMD : MonoBehaviour {
	
	public Transform effect;
	
	public AudioClip collectedAudio;
	
	public int wmdID;
	
	private bool isTriggered = false;
	
	public float commandPointsYIncrement = 5f;
	
	
	public bool onlyOneTimeCollectable = true;//spawnable wmds are not onlyOneTimeCollectable
	
	
	
	void Start () {
		if(onlyOneTimeCollectable){
			if(WMDs.IsCollectedWmd(wmdID)){
				Destroy(transform.gameObject);
			}
		}
	}
	
	void OnTriggerEnter (Collider other) {
		// Once isTriggered is set, later entries do nothing.
		if(!isTriggered && other.transform.tag == "Soldier"){
			
			isTriggered = true;
			
			//otherwise stuck helicopter could catched special bullet and add items that are lost
			collider.enabled = false;
			
			LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.WMD), transform.position, commandPointsYIncrement, CommandPoints.CommandPointsType.WMD);
			
			if(onlyOneTimeCollectable){
				WMDs.AddWmdToIsCollected(wmdID);
			}
			
			// The sound plays at the world origin, not at the pickup.
			AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero, GameSettings.audioEffectVolume);
			
			Instantiate(effect, transform.position, effect.rotation);
			
			Destroy(transform.gameObject);

		}
	}
	
}
