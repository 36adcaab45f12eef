using UnityEngine;

// On a scroll list: shows its "UpArrow" and "DownArrow" while there is more to scroll that way.
public class ListArrows : MonoBehaviour
{
	private UIScrollList list;
	private GameObject upArrow;
	private GameObject downArrow;

	void Start()
	{
		list = GetComponent<UIScrollList>();
		upArrow = transform.parent.Find("UpArrow").gameObject;
		downArrow = transform.parent.Find("DownArrow").gameObject;
	}

	void Update()
	{
		upArrow.SetActive(list.ScrollPosition > 0);
		downArrow.SetActive(list.ScrollPosition < 1);
	}
}
