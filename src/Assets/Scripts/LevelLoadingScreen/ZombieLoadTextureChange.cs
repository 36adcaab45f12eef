/*
 * On start, puts zombieTexture on this object's material when the next mission is a zombie one.
 */
using UnityEngine;

[AddComponentMenu("Troopers/LevelLoading/ZombieLoadTextureChange")]
public class ZombieLoadTextureChange : MonoBehaviour 
{
	
	public Texture2D zombieTexture;
	
	void Start () 
	{
		if( MenuProperties.nextMissionIsZombie )
		{
			renderer.material.mainTexture = zombieTexture;
		}
	}
}
