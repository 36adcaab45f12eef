using UnityEngine;

// The rocket launcher of the equipped rocket weapon (in the weapon model on the soldier): fires a rocket at a point.
[AddComponentMenu("Troopers/Weapons/RocketLauncher")]
public class RocketLauncher : MonoBehaviour
{
	public Transform rocketPrefab;
	public float rocketRelativeForce = 3000.0f;
	public float rocketExplosionTime = 2.0f;
	public float rocketDamage = 50.0f;
	
	public void LaunchRocket(Vector3 target)
	{
		Transform rocket = Instantiate(rocketPrefab, transform.position, Quaternion.LookRotation(target - transform.position)) as Transform;
		
		AreaDamage areaDamage = rocket.GetComponent<AreaDamage>();
		if(areaDamage != null)
		{
			areaDamage.damage = rocketDamage;
			areaDamage.SetShooter(transform.root);
		}
		
		Rigidbody rb = rocket.GetComponent<Rigidbody>();
		if(rb != null)
		{
			rb.AddRelativeForce(Vector3.forward * rocketRelativeForce);
		}
		
		Destroy(rocket.gameObject, rocketExplosionTime);
	}
}
