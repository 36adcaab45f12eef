/*
 * On start, spawns one ShotgunBullet copy at each bulletPos transform and gives each copy the
 * shooter, speed and hit force of this object's BulletHit.
 */
using UnityEngine;

public class WeaponsShotgunBullet : MonoBehaviour {
	
	public GameObject ShotgunBullet;
	
	public Transform[] bulletPos;
	
	void Start(){
		BulletHit bullethit = gameObject.GetComponent<BulletHit>();
		// The storage time comes from the first object named Soldier_Rookie(Clone). It sets both
		// each pellet's storage wait and its destroy delay.
		float MyBulletStorageTime = GameObject.Find("Soldier_Rookie(Clone)").GetComponent<CharacterBase>().shootingDestroyBullet;
		for(int i = 0;i<bulletPos.Length ;i++){
			GameObject bullet = (GameObject)GameObject.Instantiate(ShotgunBullet,bulletPos[i].position,bulletPos[i].rotation);
			BulletHit bullethitNew = bullet.GetComponent<BulletHit>();
			// Copies without a BulletHit are neither configured nor scheduled for destruction.
			if(bullethitNew != null){
				bullethitNew.canHitWounded = true;
				bullethitNew.isMoving = true;
				
				bullethitNew.shooter = bullethit.shooter;
				bullethitNew.speed = bullethit.speed;
	    		bullethitNew.hitForce = bullethit.hitForce;
				
				bullethitNew.SetBulletToStorageWait(MyBulletStorageTime);
				bullethitNew.ActivateBulletTrail();
				Destroy(bullet.gameObject,MyBulletStorageTime);
			}			
		}
	}
}
