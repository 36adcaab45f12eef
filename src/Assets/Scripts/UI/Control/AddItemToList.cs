using UnityEngine;

public class AddItemToList : MonoBehaviour
{
	public Transform prefab;
	
	public UIScrollList list;

	void  Start ()
	{
		list.AddItem(prefab.gameObject);
	}

	void Update ()
	{
		
	}
}
