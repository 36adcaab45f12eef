/*
 * Extends Health with visual feedback on the object's renderers: a short hit flash, a four-step
 * colour blink, visibility toggling after death or on drop, and a gradual tint toward a charred
 * colour. Start builds meshRenderers, which holds one entry per material on each eligible child
 * renderer. It also builds normalColors, a parallel array of those materials' original colours.
 * Every colour effect walks both arrays together, using lastBlinkTransform and
 * lastBlinkTransformIndex to step through each renderer's material slots. The effect methods rely
 * on Start having filled these arrays.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Misc/Blink")]

public class Blink : Health 
{	
	public enum MyTags {
		Enemy,
		Eliminate,
		Soldier,
		EnemyDestructibleBuilding,
		SoldierVehicle,
		ExplosiveBarrel,
		DestructibleFence,
		Tank,
		Technical,
		MovingBarrack,
		EnemiesTarget,
		Destroy,
		Civilian,
		CivilianSoldier,
		Animal,
		TargetBoard,
		Mig,
		RepairBox,
		TrainContainer,
	};
	
	/// <summary>
	/// A renderer with three materials appears three times in a row here. The consecutive repeats
	/// are how the walks find material indices 0, 1 and 2.
	/// </summary>
	private Transform[] meshRenderers;
	
	/// <summary>
	/// Entry i holds the original colour of the material that entry i of meshRenderers refers to,
	/// used to restore or lerp back.
	/// </summary>
	private Color[] normalColors;
	
	private Transform lastBlinkTransform;
	private int lastBlinkTransformIndex;
	
	private int blinkCounter;
	private int deathBlinkCounter;
	private int dropBlinkCounter;
	
	public Renderer checkCanShootRenderer;
	
	public MyTags myTag;
	
	private float deathBlinkSeconds = 0.2f;
	private float dropBlinkWaitTime = 0.2f;
	private float hitBlinkTime = 0.15f;
	
	
	/// <summary>
	/// The charred tint begins one second after DeathCharred and is updated every 0.05 seconds.
	/// </summary>
	private float charredTime = 1;
	private float charredRepeatRate = 0.05f;
	private float charredCounter;
	private bool isDeathCharredSet;
	
	
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start () 
	{	
		base.Start();
        
		// Renderers are gathered in two passes: first counting material slots to size the array
		// exactly, then filling it in the same order.
		SkinnedMeshRenderer[] tempskinnedMeshRendererArray = myTransform.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		MeshRenderer[] tempMeshRendererArray = myTransform.gameObject.GetComponentsInChildren<MeshRenderer>();
		
		int tempArraySize = 0;
		
		// Compute array size
		if(tempskinnedMeshRendererArray.Length > 0)
		{
			for(int i = 0; i < tempskinnedMeshRendererArray.Length; i++)
			{
				// Renderers named CharacterShooting or BlobShadow, or containing NOBLINK, are
				// excluded from every effect.
				if(tempskinnedMeshRendererArray[i].transform.name != "CharacterShooting" 
					&& tempskinnedMeshRendererArray[i].transform.name != "BlobShadow" 
					&& !tempskinnedMeshRendererArray[i].transform.name.Contains("NOBLINK"))
				{
					for(int j = 0; j < tempskinnedMeshRendererArray[i].transform.renderer.materials.Length; j++)
					{
						tempArraySize++;
					}
				}
			}
		}
		
		if(tempMeshRendererArray.Length > 0)
		{
			for(int i = 0; i < tempMeshRendererArray.Length; i++)
			{
				if(tempMeshRendererArray[i].transform.name != "CharacterShooting" 
					&& tempMeshRendererArray[i].transform.name != "BlobShadow" 
					&& !tempMeshRendererArray[i].transform.name.Contains("NOBLINK"))
				{
					for(int j = 0; j < tempMeshRendererArray[i].transform.renderer.materials.Length; j++)
					{
						tempArraySize++;
					}
				}
			}
		}
		
		if(tempArraySize > 0)
		{
			meshRenderers = new Transform[tempArraySize];
			
			// Assign array
			tempArraySize = 0;
			if(tempskinnedMeshRendererArray.Length > 0)
			{
				for(int i = 0; i < tempskinnedMeshRendererArray.Length; i++)
				{
					if(tempskinnedMeshRendererArray[i].transform.name != "CharacterShooting" 
						&& tempskinnedMeshRendererArray[i].transform.name != "BlobShadow" 
						&& !tempskinnedMeshRendererArray[i].transform.name.Contains("NOBLINK"))
					{
						for(int j = 0; j < tempskinnedMeshRendererArray[i].transform.renderer.materials.Length; j++)
						{
							meshRenderers[tempArraySize] = tempskinnedMeshRendererArray[i].transform;
							tempArraySize++;
						}
					}
				}
			}
			
			if(tempMeshRendererArray.Length > 0)
			{
				for(int i = 0; i < tempMeshRendererArray.Length; i++)
				{
					if(tempMeshRendererArray[i].transform.name != "CharacterShooting" 
						&& tempMeshRendererArray[i].transform.name != "BlobShadow" 
						&& !tempMeshRendererArray[i].transform.name.Contains("NOBLINK"))
					{
						for(int j = 0; j < tempMeshRendererArray[i].transform.renderer.materials.Length; j++)
						{
							meshRenderers[tempArraySize] = tempMeshRendererArray[i].transform;
							tempArraySize++;
						}
					}
				}
			}
			
			// Get normal color 
			if(meshRenderers.Length > 0)
			{
				normalColors = new Color[meshRenderers.Length];
				
				for(int i = 0; i < meshRenderers.Length; i++)
				{	
					// A repeat of the previous transform advances to its next material slot, and a
					// new transform starts again at slot 0.
					if(lastBlinkTransform == meshRenderers[i])
					{
						lastBlinkTransformIndex++;
					}
					else
					{
						lastBlinkTransformIndex = 0;
					}
					
					normalColors[i] = meshRenderers[i].renderer.materials[lastBlinkTransformIndex].color;
					lastBlinkTransform = meshRenderers[i];
				}
				
				// Reset so the next walk's first entry starts at slot 0, even if it matches the
				// last transform seen here.
				lastBlinkTransform = null;
			}
		}
	}

	public void BlinkObject()
	{
		if(meshRenderers != null && meshRenderers.Length > 0)
		{
			// Four steps at 0.2 seconds each: blink colour, normal, blink colour, normal. The
			// sequence ends on the original colours after 0.8 seconds.
			blinkCounter = 4;
			StartCoroutine(WaitToBlink(0.2f, true));
		}
	}
	
	public void DeathBlinkObject(float deathDuration, string tag, bool isWounded)
	{
		if(meshRenderers != null && meshRenderers.Length > 0)
		{
			HitBlink();
			
			// WaitToDeathBlink decrements first, so visibility alternates on counts 13 down to 2:
			// shown on odd, hidden on even. The last change, at 2, hides the renderers. From 1 on,
			// no renderer is changed.
			deathBlinkCounter = 14;
			// The delay before blinking is the death duration scaled by a GameSettings factor: one
			// for soldiers, one for wounded characters, and one for everything else.
			if(tag == "Soldier")
				StartCoroutine(WaitToStartDeathBlink(deathDuration * GameSettings.deathBlinkDurationTimeSoldierFactor, deathBlinkSeconds));
			else
			{
				if(isWounded)
					StartCoroutine(WaitToStartDeathBlink(deathDuration * GameSettings.deathBlinkDurationTimeWoundedFactor, deathBlinkSeconds));
				else
					StartCoroutine(WaitToStartDeathBlink(deathDuration * GameSettings.deathBlinkDurationFactor, deathBlinkSeconds));
			}
		}
	}
	
	public void DeathCharred()
	{
		// The guard keeps repeated calls from stacking several InvokeRepeating schedules.
		if(!isDeathCharredSet)
		{
			isDeathCharredSet = true;
			InvokeRepeating("ChangeColorToCharred", charredTime, charredRepeatRate);
		}
	}
	
	void ChangeColorToCharred()
	{		
		// t runs from 1 (original colour) down to 0 (charred) as the counter grows by 0.05 per
		// call. For example, on the 10th call the counter is 0.45, so t is 0.55. From the 21st
		// call on, t is zero or below, and Mathf.Lerp's clamping holds the full charred colour.
		float tempTime = 1 - (charredCounter / charredTime);
		
		if(meshRenderers != null && meshRenderers.Length > 0)
		{
			for(int i = 0; i < meshRenderers.Length; i++)
			{
				if(meshRenderers[i] != null)
				{
					if(lastBlinkTransform == meshRenderers[i])
					{
						lastBlinkTransformIndex++;
					}
					else
					{
						lastBlinkTransformIndex = 0;
					}
					
					meshRenderers[i].renderer.materials[lastBlinkTransformIndex].color = 
						new Color(
							Mathf.Lerp(GameSettings.charredColor.r, normalColors[i].r, tempTime),
							Mathf.Lerp(GameSettings.charredColor.g, normalColors[i].g, tempTime),
							Mathf.Lerp(GameSettings.charredColor.b, normalColors[i].b, tempTime),
							Mathf.Lerp(GameSettings.charredColor.a, normalColors[i].a, tempTime));
					
					lastBlinkTransform = meshRenderers[i];
				}
			}
		}
		
		lastBlinkTransform = null;
		
		charredCounter += charredRepeatRate;
	}
	
	/// <summary>
	/// Sets every listed material to the blink colour or back to its original colour, then
	/// reschedules itself with the opposite choice until blinkCounter reaches zero.
	/// </summary>
	IEnumerator WaitToBlink(float seconds, bool isBlinkColor) 
	{
        yield return new WaitForSeconds(seconds);
		
		for(int i = 0; i < meshRenderers.Length; i++)
		{
			if(lastBlinkTransform == meshRenderers[i])
			{
				lastBlinkTransformIndex++;
			}
			else
			{
				lastBlinkTransformIndex = 0;
			}
			
			if(isBlinkColor)
				meshRenderers[i].renderer.materials[lastBlinkTransformIndex].color = GameSettings.blinkColor;
			else
				meshRenderers[i].renderer.materials[lastBlinkTransformIndex].color = normalColors[i];
			
			lastBlinkTransform = meshRenderers[i];
		}
		
		lastBlinkTransform = null;
		
		blinkCounter--;
		
		if(blinkCounter > 0)
		{
			float tempSecond = seconds;
			if(blinkCounter % 2 == 0)
			{
				StartCoroutine(WaitToBlink(tempSecond, true));
			}
			else
			{
				StartCoroutine(WaitToBlink(tempSecond, false));
			}
		}
	}
	 
	/// <summary>
	/// After the scaled death delay, the blob shadow is hidden and a static death pose is set
	/// before visibility toggling starts.
	/// </summary>
	IEnumerator WaitToStartDeathBlink(float waitTime, float seconds) 
	{
        yield return new WaitForSeconds(waitTime);
		
		CharacterBase tempCharacterBase = myTransform.GetComponent<CharacterBase>();
		
		if(tempCharacterBase != null)
		{
			tempCharacterBase.SetBlobShadowRendererEnabled(false);
			tempCharacterBase.SetDieStaticAnimationOn();
		}
		
		StartCoroutine(WaitToDeathBlink(seconds));
    }
	
	IEnumerator WaitToDeathBlink(float seconds) 
	{
        yield return new WaitForSeconds(seconds);
		
		deathBlinkCounter--;
		
		for(int i = 0; i < meshRenderers.Length; i++)
		{
			if(meshRenderers[i] != null && deathBlinkCounter > 1)
			{	
				if(deathBlinkCounter % 2 == 0)
				{
					meshRenderers[i].renderer.enabled = false;
				}
				else
				{
					meshRenderers[i].renderer.enabled = true;
				}
			}	
		}
		
		StartCoroutine(WaitToDeathBlink(seconds));
    }
	
	/// <summary>
	/// Uses the same toggling pattern as the death blink, starting from 14 and stepping every 0.2
	/// seconds.
	/// </summary>
	public void DropBlinkObject()
	{
		if(meshRenderers.Length > 0)
		{
			dropBlinkCounter = 14;
			StartCoroutine(WaitToDropBlink(dropBlinkWaitTime));
		}
	}
	
	IEnumerator WaitToDropBlink(float seconds) 
	{
        yield return new WaitForSeconds(seconds);
		
		dropBlinkCounter--;
		
		for(int i = 0; i < meshRenderers.Length; i++)
		{
			if(meshRenderers[i] != null && dropBlinkCounter > 1)
			{	
				if(dropBlinkCounter % 2 == 0)
				{
					meshRenderers[i].renderer.enabled = false;
				}
				else
				{
					meshRenderers[i].renderer.enabled = true;
				}
			}	
		}
		
		StartCoroutine(WaitToDropBlink(seconds));
    }
	
	/// <summary>
	/// Colours every material immediately, and WaitToEndHitBlink restores the saved originals 0.15
	/// seconds later.
	/// </summary>
	public void HitBlink()
	{
		if(meshRenderers != null && meshRenderers.Length > 0)
		{
			for(int i = 0; i < meshRenderers.Length; i++)
			{
				if(meshRenderers[i] != null)
				{
					if(lastBlinkTransform == meshRenderers[i])
					{
						lastBlinkTransformIndex++;
					}
					else
					{
						lastBlinkTransformIndex = 0;
					}
					
					meshRenderers[i].renderer.materials[lastBlinkTransformIndex].color = GameSettings.blinkColor;
					lastBlinkTransform = meshRenderers[i];
				}
			}
			
			StartCoroutine(WaitToEndHitBlink(hitBlinkTime));
		}
		
		lastBlinkTransform = null;
	}
	
	IEnumerator WaitToEndHitBlink(float seconds) 
	{
        yield return new WaitForSeconds(seconds);
		
		for(int i = 0; i < meshRenderers.Length; i++)
		{
			if(meshRenderers[i] != null)
			{
				if(lastBlinkTransform == meshRenderers[i])
				{
					lastBlinkTransformIndex++;
				}
				else
				{
					lastBlinkTransformIndex = 0;
				}
				
				meshRenderers[i].renderer.materials[lastBlinkTransformIndex].color = normalColors[i];
				lastBlinkTransform = meshRenderers[i];
			}
		}
		
		lastBlinkTransform = null;
    }
	
	/// <summary>
	/// Reading renderer materials through these properties gives per-renderer material instances.
	/// The one returned by renderer.material is destroyed here before the base cleanup runs.
	/// </summary>
	public override void OnDestroy()
	{
		if(meshRenderers != null && meshRenderers.Length > 0)
		{
			for(int i = 0; i < meshRenderers.Length; i++)
			{
				if(meshRenderers[i] != null && meshRenderers[i].renderer != null && meshRenderers[i].renderer.material != null)
				{
					Destroy(meshRenderers[i].renderer.material);
				}
			}
		}
		
		base.OnDestroy();
	}
}
