/*
 * Spawns supply drops from prefabs assigned in the editor, and each public Call method passes its
 * prefab to CallDrop. A drop is placed at the object tagged Soldier, or at a given point for
 * zombie air drops, and raised by GameSettings.airDropYValue. The combination drop also hands a
 * shopping cart to the AirdropItem in its children. While the enabled flag is off, every drop
 * method returns without spawning.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Troopers/Misc/Airsupport")]
public class Airsupport : MonoBehaviour {
	
	//>Variables for Drop Types
	public GameObject AirsupportBazooka;
	public GameObject AirsupportGrenade;
	public GameObject AirsupportMedpack;
	public GameObject airsupportAirStrike;
    public GameObject airsupportSpeedBoost;
    public GameObject combinationDrop;
	//<Variables for Drop Types
	private Vector3 dropPosition;
	
	private Quaternion tempRotation;
	
	private bool airsupportEnabled = true;
	
	// Use this for initialization
	void Start () {
		// Computed once here and reused as the rotation of every spawned drop.
		tempRotation = Quaternion.LookRotation(Vector3.zero);	

	}
	
	void CallDrop (GameObject dropType, bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex) 
	{	
		if(!airsupportEnabled)
		{
			return;	
		}
		
		if( !isZombieAirDrop)
		{
			FindDropPosition();
		}
		else
		{
			dropPosition = zombieAirDropPosition;	
		}
		
		Vector3 instantiatePosition = dropPosition;
		instantiatePosition.y += GameSettings.airDropYValue;
		
		GameObject tempAirsupportObject = (GameObject)Instantiate(dropType, instantiatePosition, tempRotation);
		
		// The index is set whenever the next mission is flagged as zombie, regardless of
		// isZombieAirDrop, so the prefab must then carry an Airdrop component.
		if(MenuProperties.nextMissionIsZombie)
		{
            tempAirsupportObject.transform.GetComponent<Airdrop>().SetZombieAirDropIndex(zombieAirDropIndex);
		}
		
	}
	
	public void CallBazookaDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(AirsupportBazooka, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}
	
	public void CallGranadeDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(AirsupportGrenade, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}
	
	public void CallMedpackDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(AirsupportMedpack, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}
	
	public void CallAirStrikeDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(airsupportAirStrike, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}

    public void CallSpeedBoostDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
    {
        CallDrop(airsupportSpeedBoost, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
    }

    /// <summary>
    /// Always drops at the soldier and has no zombie variant. The cart is passed on only when the
    /// spawned object has an AirdropItem somewhere in its children.
    /// </summary>
    public void CallCombinationDrop(Dictionary<ItemBase.ItemName, int> shoppingCart)
    {
        if (!airsupportEnabled)
        {
            return;
        }

        FindDropPosition();

        Vector3 instantiatePosition = dropPosition;
        instantiatePosition.y += GameSettings.airDropYValue;
       
        GameObject tempAirsupportObject = Instantiate(combinationDrop, instantiatePosition, tempRotation) as GameObject;

        AirdropItem tempAirdrop = tempAirsupportObject.GetComponentInChildren<AirdropItem>();

        if( tempAirdrop != null)
        {
            tempAirdrop.SetShoppingCart( shoppingCart);
        }
    }

	void FindDropPosition()
	{
		// Takes the first object found with the Soldier tag. One must exist, or reading its
		// transform throws.
		GameObject tempSoldier = GameObject.FindGameObjectWithTag("Soldier");
		dropPosition = tempSoldier.transform.position;	
	}
	
	public void DisableAirsupport()
	{
		airsupportEnabled = false;	
	}
	
	public void EnableAirsupport()
	{
		airsupportEnabled = true;	
	}
	
	public bool IsAirsupportAvailable()
	{
		if(airsupportEnabled)
		{
			return true;	
		}
		else
		{
			return false;	
		}
	}	
}
