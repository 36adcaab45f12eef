/*
 * Marks a tutorial checkpoint: ActivatePoint turns it on and starts the ring's particle emission,
 * and DeactivatePoint stops both. The first Soldier-tagged collider to enter while the point is
 * active advances the BootCamp task on the LevelEnd object, opens the linked gate if one is set,
 * and stops that soldier half a second later.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Tutorial/TutorialPoint")]
public class TutorialPoint : MonoBehaviour
{
	private bool isActive = false;
	private bool isTriggered = false;
	public Transform gate;
	public Transform ring;
	public bool showGizmo = true;
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	public void ActivatePoint()
	{
		if (!isActive)
		{
			isActive = true;
			
			if (ring != null && ring.particleEmitter != null)
			{
				ring.particleEmitter.emit = true;
			}
		}
	}
	
	public void DeactivatePoint()
	{
		if (isActive)
		{
			isActive = false;
			
			if (ring != null && ring.particleEmitter != null)
			{
				ring.particleEmitter.emit = false;
			}
		}
		
	}
	
	private void OnTriggerEnter(Collider other)
	{
		// isTriggered is never reset, so the point fires once even if it is deactivated and
		// activated again.
		if (isActive && !isTriggered && other.tag == "Soldier")
		{
			isTriggered = true;
			
			StartCoroutine(WaitToStopSoldier(0.5f, other.transform));
			GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().NextTask();
			if (gate != null) gate.GetComponent<GateManager>().OpenGate();
		}
	}
	
	private IEnumerator WaitToStopSoldier(float seconds, Transform soldier)
	{
		yield return new WaitForSeconds(seconds);
		
		if (soldier != null)
		{
			CharacterSoldier characterSoldier = soldier.GetComponent<CharacterSoldier>();
			if (characterSoldier != null) characterSoldier.StopMoving();
		}
	}
}
