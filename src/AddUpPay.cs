/*
 * Gathers the AddUpPayItem children on Awake so RefreshBtns can refresh each one, falls back to a
 * child scroll list when none is assigned, and scrolls that list to a container chosen by its
 * name.
 */
using UnityEngine;

public class AddUpPay : MonoBehaviour
{
    public UIScrollList ScrollList;
    public AddUpPayItem[] items;
    void Awake()
    {
        items = gameObject.GetComponentsInChildren<AddUpPayItem>();
        if (ScrollList == null)
            ScrollList = transform.GetComponentInChildren<UIScrollList>();
    }

    void Update()
    {

    }

    void CloseAddUpPay()
    {
        Destroy(gameObject);
    }

    public void RefreshBtns()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].RefreshBtns();
        }
    }

    public void MoveScrollList(string name)
    {
        if (ScrollList != null)
        {
            // Container names carry a 1-based number, so "ItemContainer3" strips to "3" and
            // becomes index 2; indexes beyond the list's scene items are ignored.
            int posIndex = int.Parse(name.Replace("ItemContainer",string.Empty))-1;
            if (posIndex < ScrollList.sceneItems.Length)
            {
                ScrollList.ScrollToItem(posIndex, 0.1f);
            }
        }
    }
}
