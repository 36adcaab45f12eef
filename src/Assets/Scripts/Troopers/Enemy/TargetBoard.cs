using UnityEngine;

/// <summary>
/// Target board class
/// </summary>
[AddComponentMenu("Troopers/Enemy/TargetBoard")]
public class TargetBoard : Blink
{
	/// <summary>
	/// Is this target board destroyed
	/// </summary>
	private bool isDestroyed;
	
	/// <summary>
	/// The explosion prefab when destroyed
	/// </summary>
	public Transform explosionPrefab;
	/// <summary>
	/// The explosion y increment to target position 
	/// </summary>
	public float explosionYIncrement = 2.0f;
	/// <summary>
	/// The command points yo increment to target position
	/// </summary>
	public float commandPointsYIncrement = 5.0f;
	
	/// <summary>
	/// The audio listener
	/// </summary>
	private Transform audioListener;
	/// <summary>
	/// Use fake 3D audio or not
	/// </summary>
	public bool useFake3DAudio;
	/// <summary>
	/// The fake3 d audio volume max.
	/// </summary>
	public float fake3DAudioVolumeMax = 1.0f;
	/// <summary>
	/// The fake3 d audio distance max.
	/// </summary>
	public float fake3DAudioDistanceMax = 75.0f;
	
	/// <summary>
	/// Called once at the beginning
	/// </summary>
	protected override void Start ()
	{
		//Call base Start
		base.Start ();
		
		//Get the audio listenr
		if(UnityEngine.Camera.mainCamera!=null)
		{
			AudioListenerMaker audioListenerMaker = UnityEngine.Camera.mainCamera.transform.GetComponent<AudioListenerMaker>();
			if(audioListenerMaker!=null)
			{
				audioListener = audioListenerMaker.GetAudioListener();
			}
		}
	}
	
	/// <summary>
	/// Parameters added to do damage to the target board
	/// </summary>
	/// <param name='hitForce'>
	/// Hit force
	/// </param>
	/// <param name='damageType'>
	/// Hit damage damage type.
	/// </param>
	public void HitBoard(float hitForce,CountAreaDamage.DamageType damageType)
	{
		//First execute blink
		if(hitPoints>0)
		{
			// Blinks only if the board was still alive before this hit.
			HitBlink();
		}
		
		//Add the damage to this target board
		hitPoints = hitPoints - hitForce;
		if(healthBar!=null)
		{
			//If the target board is dead, then show the death health bar
			if(hitPoints<=0)
			{
				healthBar.DeathHealthBar();
				// After overkill the ratio can be negative, e.g. -20 of 100 gives -0.2.
				healthBar.UpdateHealthBar(hitPoints/GetOriginalHitPoints());
			}
			//If it is not dead yet, then update the records
			else
			{
				healthBar.ShowHealthBar();
				healthBar.UpdateHealthBar(hitPoints/GetOriginalHitPoints());
			}
		}
		
		//If this target board is destroyed
		if(hitPoints<=0 && !isDestroyed)
		{
			//Set the flag to ensure this board will not be destroyed anymore, used in the next update
			isDestroyed = true;
			
			//Add the explosion Effect, play audio
			if(explosionPrefab!=null)
			{
				Transform explosion = Instantiate(explosionPrefab,myTransform.position
				                  +new Vector3(0, explosionYIncrement,0), explosionPrefab.rotation) as Transform;
				//Use the fake 3d audio
				if(useFake3DAudio)
				{
					if(explosion.audio!=null && audioListener!=null)
					{
						// Linear falloff in squared distance from the listener. At 37.5 of 75
						// units the volume is 0.75 × fake3DAudioVolumeMax.
						explosion.audio.volume = fake3DAudioVolumeMax*(1-(audioListener.position - myTransform.position).sqrMagnitude/(fake3DAudioDistanceMax*fake3DAudioDistanceMax));
						explosion.audio.volume *= GameSettings.audioEffectVolume;
					}
				}
				//Or play audio normally
				else
				{
					if(explosion.audio!=null)
					{
						explosion.audio.volume *= GameSettings.audioEffectVolume;
					}
				}
				if(explosion.audio!=null)
				{
					explosion.audio.Play();
				}
			}
			
			//Add command points to the level
			LevelStatics.AddCommandPoints(GameSettings.enemyCommandPoints,myTransform.position,commandPointsYIncrement,CommandPoints.CommandPointsType.Enemy);
			
			//Destroy this board
			if(myTransform.collider!=null)
			{
				// Bounds are read before the layer change and destruction.
				Bounds colliderBounds = myTransform.collider.bounds;
				//Update the graph
				myTransform.gameObject.layer = 0;
				AstarPath.active.UpdateGraphs(colliderBounds);
			}
			Destroy(myTransform.gameObject);
		}
	}
}
