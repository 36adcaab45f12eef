using UnityEngine;
using System.Collections;

/// <summary>
/// Enemy animation speed mix. Change the speed randomly for the enemies, enable the unit has different animation speed in the same animation.
/// This is for the dead combo end.
/// </summary>
[AddComponentMenu("Troopers/Enemy/EnemyAnimationSpeedMix")]
public class EnemyAnimationSpeedMix : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Only enemies tagged "Enemy" when the 1.4 s wait ends are varied. Later spawns keep their
		// clip speed.
		StartCoroutine(WaitToSetAnimationSpeed(1.4f));
	}
	
	/// <summary>
	/// A coroutine that wait seconds to set animation speed
	/// </summary>
	/// <returns>
	/// The <see cref="IEnumerator"/>
	/// </returns>
	/// <param name='seconds'>
	/// Seconds to wait
	/// </param>
	private IEnumerator WaitToSetAnimationSpeed(float seconds)
	{
		yield return new WaitForSeconds(seconds);
	
		//Find enemies' gameobjects
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for(int i=0;i<enemies.Length;i++)
		{
			//Get component
			CharacterEnemyCharge enemyCharacterComponent = enemies[i].transform.GetComponent<CharacterEnemyCharge>();
			
			//If the unit and the move animation are not null, then set the animation speed
			if(enemyCharacterComponent!=null && enemyCharacterComponent.animation["move"]!=null)
			{
				// Adds to the current speed. Each instance of this component applies another
				// ±0.07.
				enemyCharacterComponent.animation["move"].speed += Random.Range(-0.07f,0.07f);
			}
		}
	}
}
