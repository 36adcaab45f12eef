using UnityEngine;

public class NewBadge : MonoBehaviour {

	public ItemBase.ItemCategory category;
	/// <summary>
	/// This field hides the inherited Object.name, so inside this class name means the item, not
	/// the object's name.
	/// </summary>
	public ItemBase.ItemName name = ItemBase.ItemName.None;
	public GameObject visualObject;
	
	private int contentVersion;
	
	private bool lastVisible;
	
	// Use this for initialization
	void Start (){
	
	}
	
	// Update is called once per frame
	void Update (){
	}
}
