/*
 * Assigns each soldier a random idle animation, either once on the first LateUpdate using every
 * object tagged Soldier, or on demand for soldiers registered through AddSoldier.
 */
using UnityEngine;

public class RandomIdleAnimation : MonoBehaviour {
	private bool isStarted;
	private GameObject[] soldiers;
	private string[] randomIdles;
	public bool useLateUpdate;
	private string basicIdleCode = "FDKWJIIQO382ASL";

	void Start () {
	}
	void LateUpdate() {
		if(useLateUpdate && !isStarted){
			isStarted = true;
			SetRandomIdles();
		}
	}
	public void ResetRandomIdles(){
		soldiers = null;
		randomIdles = null;
	}
	/// <summary>
	/// Grows the array by one per call, keeping earlier soldiers in order; a null or empty array
	/// restarts at one entry.
	/// </summary>
	public void AddSoldier(Transform soldier){
		if( soldiers == null || soldiers.Length == 0 ) {
			soldiers = new GameObject[1];
			soldiers[0] = soldier.gameObject;
		}else{
			GameObject[] temp = new GameObject[soldiers.Length];
			for(int i=0;i<temp.Length;i++) {
				temp[i] = soldiers[i];
			}
			
			soldiers = new GameObject[soldiers.Length+1];
			for(int i=0;i<temp.Length;i++) {
				soldiers[i] = temp[i];
			}
			soldiers[soldiers.Length - 1] = soldier.gameObject;
		}
	}
	public void SetRandomIdles(){
		if(useLateUpdate)  {
			soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		}
		// When useLateUpdate is false, AddSoldier must have been called first, or soldiers is null
		// here.
		randomIdles = new string[soldiers.Length];
		for(int x = 0; x < soldiers.Length; ++x) {
			CharacterBase cBase = soldiers[x].transform.GetComponent<CharacterBase>();
			if(cBase.GetIdleAnimationCount() > 0)
			{
				randomIdles[x] = cBase.SetRandomIdleAnimation();
				for(int z = 0; z < randomIdles.Length; ++z) {
					if(z != x && randomIdles[z] == randomIdles[x]) {
						break;
					}
				}
			}
			else
			{
				cBase.SetRandomIdleAnimation();
				// Soldiers with no idle animations still get SetRandomIdleAnimation called and
				// record the fixed basic code.
				randomIdles[x] = basicIdleCode;
			}
		}
	}
}
