/*
 * Sits on an enemy object and spawns at most one random pickup. Start passes canDrop to the
 * object's CharacterEnemy and then removes this component. DropDrop draws a type from DropManager
 * and spawns the matching prefab from the "Features" object two units above the enemy.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Collectables/DropMaker")]
public class DropMaker : MonoBehaviour 
{
	public bool canDrop = true;
	private bool isDropped = false;
	private Vector3 dropPosition = new Vector3(0, 2, 0);
	
	private DropTypes.DropType dropType;
	
	void Start () 
	{
		CharacterEnemy charEnemy = transform.GetComponent<CharacterEnemy>();
		
		if(charEnemy != null)
		{
			charEnemy.InitDrop(canDrop);
		}
		
		Destroy(transform.GetComponent<DropMaker>());
	}

	public void DropDrop()
	{
		if(!isDropped && canDrop)
		{
			// Once set, any further call does nothing.
			isDropped = true;
			dropType = DropManager.GetRandomDrop();
			
			// None means no pickup this time; every other type the bag can return has a prefab in
			// DropTypes.
			if(dropType != DropTypes.DropType.None)
			{
				GameObject tempFeatures = GameObject.FindGameObjectWithTag("Features");
			
				if(tempFeatures != null)
				{
					Transform dropPrefab = tempFeatures.GetComponent<DropTypes>().GetDropPrefab(dropType);
					
					Instantiate(dropPrefab, transform.position + dropPosition, dropPrefab.rotation);
				}
			}
		}
	}
}
