/*
 * Tracks an object's hit points against a maximum taken from the inspector value in Awake, with
 * reset, heal and threshold checks. It shows a health bar scaled to the current share of that
 * maximum when a HealthBar sits on a child named "HealthBarPosition". Subclasses extend the
 * virtual Unity callbacks, and Update only advances a frame counter whose start is randomised.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Health/Health")]
public class Health : MonoBehaviour {
	public float hitPoints = 5;
	protected Transform myTransform = null;
	/// <summary>
	/// Maximum used by the full, half and heal checks; only Awake and SetHitPoints set it.
	/// </summary>
	private float originalHitPoints;
	protected int updateLookAtSkipCounter;
	protected HealthBar healthBar;
	
	protected virtual void Awake()
	{
		myTransform = transform;
		originalHitPoints = hitPoints;
	}
	
	protected virtual void Start ()
	{
		// Random.Range with ints excludes the upper bound, so the +1 lets the start be anywhere
		// from 0 to updateLookAtSkipCount inclusive and instances begin out of step.
		updateLookAtSkipCounter = Random.Range(0, GameSettings.updateLookAtSkipCount + 1);
		Transform healthPosObj = myTransform.Find("HealthBarPosition");
		if (healthPosObj != null) {
			healthBar = healthPosObj.GetComponent<HealthBar>();
		}
	}
	
	protected virtual void Update ()
	{
		updateLookAtSkipCounter++;
	}

	protected virtual void FixedUpdate()
	{
	}

	public void ResetHitPoints()
	{
		hitPoints = originalHitPoints;
	}
	
	public void SetHitPoints(float newHitPoints)
	{
		originalHitPoints = newHitPoints;
		ResetHitPoints();
	}
	
	//check whether soldier has full hit points
	public bool IsFullHitPoints()
	{
		if (hitPoints < originalHitPoints)
		{
			return false;
		}
		return true;
	}
	
	public bool IsUnderHalfHitPoints()
	{
		// The check is strict: with a maximum of 5, a value of 2.5 is not under half but 2.4 is.
		if (hitPoints < (originalHitPoints/2))
		{
			return true;
		}
		return false;
	}

	public float GetOriginalHitPoints()
	{
		return originalHitPoints;
	}
	
	public bool AddHitPoints(float hitPoints)
	{
		// Healing is refused at full health and capped at the maximum: with maximum 5 and current
		// 4, adding 3 gives 5 and returns true.
		if (!IsFullHitPoints())
		{
			this.hitPoints += hitPoints;
			if (this.hitPoints > originalHitPoints)
			{
				this.hitPoints = originalHitPoints;
			}
			return true;
		}
		
		return false;
	}
	
	public virtual void OnDestroy()
	{

	}

	public void ShowHealthBar()
	{
		if(healthBar != null)
		{
			healthBar.ShowHealthBar();
			// Passes current over maximum, so 2 of 5 gives 0.4.
			healthBar.UpdateHealthBar(hitPoints/GetOriginalHitPoints());
		}
	}

	public void HideHealthBarImmediately()
	{
		if(healthBar != null)
		{
			healthBar.HideHealthBarImmediately();
		}
	}
}
