/*
 * Opens one or two gates by playing their animations and keeps the A* pathfinding graph in step
 * with them. OpenGate plays the gate sound, counts a zombie-mode achievement and, for each gate,
 * saves its closed collider bounds, starts the animation and schedules two graph updates.
 * ResetGate snaps the gates back to the poses saved in Start and rescans them. isOpen lets each
 * call act only once per change of state.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Props/GateManager")]
public class GateManager : MonoBehaviour {

	private bool isOpen = false;

	public Transform gate1;
	public float gate1AnimationSpeedFactor = 1;
	private Bounds gate1OriginalBounds;
	private Vector3 gate1OriginalPosition;
	private Quaternion gate1OriginalRotation;

	public Transform gate2;
	public float gate2AnimationSpeedFactor = 1;
	private Bounds gate2OriginalBounds;
	private Vector3 gate2OriginalPosition;
	private Quaternion gate2OriginalRotation;

	private float myAudioOriginalVolume;

	private void Start(){
		if(gate1 != null){
			gate1OriginalPosition = gate1.position;
			gate1OriginalRotation = gate1.rotation;
		}
		if(gate2 != null){
			gate2OriginalPosition = gate2.position;
			gate2OriginalRotation = gate2.rotation;
		}

		// The inspector volume is saved so every later open rescales from it instead of
		// compounding the setting.
		if(audio != null){
			myAudioOriginalVolume = audio.volume;
			audio.volume *= GameSettings.audioEffectVolume;
		}
	}

	public void OpenGate(){
		if(!isOpen){
			isOpen = true;

			audio.volume = myAudioOriginalVolume * GameSettings.audioEffectVolume;
			audio.Play();

			if (MenuProperties.nextMissionIsZombie){
				AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.GATE_CRASHER);
			}

			if(gate1 != null){

				// The collider is enabled so the saved bounds reflect the closed pose; the
				// coroutines later rescan this area.
				if(gate1.collider != null){
					gate1.collider.enabled = true;
					gate1OriginalBounds = gate1.collider.bounds;
				}

				if(gate1.animation["open_gate1"] != null){
					// Multiplies the clip's current speed, so each open applies the factor on top
					// of the speed already set.
					gate1.animation["open_gate1"].speed *= gate1AnimationSpeedFactor;
				}

				gate1.animation.Play();
				// The zero-delay call disables the collider and rescans the closed area, so the
				// passage opens for pathfinding right away. The call at clip end re-enables the
				// collider and rescans both the open pose and the closed area.
				StartCoroutine(WaitToUpdateGraphs1(gate1.animation.clip.length * 0.0f, true));
				StartCoroutine(WaitToUpdateGraphs1(gate1.animation.clip.length, false));
			}
			if(gate2 != null){

				if(gate2.collider != null){
					gate2.collider.enabled = true;
					gate2OriginalBounds = gate2.collider.bounds;
				}

				if(gate2.animation["open_gate2"] != null){
					gate2.animation["open_gate2"].speed *= gate2AnimationSpeedFactor;
				}
				gate2.animation.Play();
				StartCoroutine(WaitToUpdateGraphs2(gate2.animation.clip.length * 0.0f, true));
				StartCoroutine(WaitToUpdateGraphs2(gate2.animation.clip.length, false));
			}
		}
	}

	public void ResetGate(){
		if(isOpen){
			isOpen = false;
			if(gate1 != null){
			
				if(gate1.collider != null){
					gate1.collider.enabled = true;
					gate1OriginalBounds = gate1.collider.bounds;
				}

				gate1.animation.Stop();

				// Stopping the animation leaves the gate mid-pose, so its transform is restored by
				// hand.
				gate1.position = gate1OriginalPosition;
				gate1.rotation = gate1OriginalRotation;
				// After 0.2 seconds the collider is re-enabled and both its current bounds and the
				// saved bounds are rescanned.
				StartCoroutine(WaitToUpdateGraphs1(0.2f, false));
			}
			if(gate2 != null){
			
				if(gate2.collider != null){
					gate2.collider.enabled = true;
					gate2OriginalBounds = gate2.collider.bounds;
				}

				gate2.animation.Stop();

				gate2.position = gate2OriginalPosition;
				gate2.rotation = gate2OriginalRotation;
				StartCoroutine(WaitToUpdateGraphs2(0.2f, false));
			}
		}
	}
	
	/// <summary>
	/// Does nothing if gate 1 has no collider; gate2's coroutine below works the same way.
	/// </summary>
	private IEnumerator WaitToUpdateGraphs1(float seconds, bool onlyOriginal) {
		yield return new WaitForSeconds(seconds);
				
	    if(gate1.collider != null){
	    	if(!onlyOriginal){
	    		gate1.collider.enabled = true;
	    		Bounds bounds = gate1.collider.bounds;
	    		AstarPath.active.UpdateGraphs(bounds);
	    	}else{
				gate1.collider.enabled = false;
			}
		    AstarPath.active.UpdateGraphs(gate1OriginalBounds);
	    }	
	}
	
	private IEnumerator WaitToUpdateGraphs2(float seconds, bool onlyOriginal) {
		yield return new WaitForSeconds(seconds);
	
	    if(gate2.collider != null){
	    	if(!onlyOriginal){
	    		gate2.collider.enabled = true;
	    		Bounds bounds = gate2.collider.bounds;
	    		AstarPath.active.UpdateGraphs(bounds);
	    	}else{
				gate2.collider.enabled = false;
			}
		    AstarPath.active.UpdateGraphs(gate2OriginalBounds);
	    }
	}

}
