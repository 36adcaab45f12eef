/*
 * Heals the parent CharacterSoldier and runs the particle emitter until two seconds after the
 * latest heal. While the emitter runs, ShowHealthBar is called every frame, which keeps restarting
 * the bar's visible timer. A heal is refused, returning false, when the soldier is missing, dead
 * or at full hit points.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Healing particles on a soldier, adds hit points and keeps the health bar visible while emitting
/// </summary>
[AddComponentMenu("Troopers/Health/HealthParticle")]
public class HealthParticle : MonoBehaviour {
	private float amount;
	private CharacterSoldier characterSoldier;
	private Coroutine particleCoroutine;
	
	void Start(){
		if(transform.parent != null){
			characterSoldier = transform.parent.GetComponent<CharacterSoldier>();
		}
	}
	
	void Update(){
		if(characterSoldier != null && particleEmitter.emit){
			characterSoldier.ShowHealthBar();
		}
	}
	
	public bool ShowHealthParticle(float amount){
		if(characterSoldier != null && !characterSoldier.isDead && !characterSoldier.IsFullHitPoints()){
			this.amount += amount;
			characterSoldier.ShowHealthBar();
			particleEmitter.emit = true;
			characterSoldier.AddHitPoints(amount);
			if(particleCoroutine != null){
				StopCoroutine(particleCoroutine);
			}
			// Stopping the previous coroutine first prevents an older timer from switching
			// emission off early.
			particleCoroutine = StartCoroutine(HideHealthParticle(2f));
			return true;
		}
		return false;
	}
	
	IEnumerator HideHealthParticle(float time){
		yield return new WaitForSeconds(time);
		particleEmitter.emit = false;
	}
}
