/*
 * Hides this object once the player owns the NewYearPack or Uniform17 item; the static reset does
 * nothing until Start has stored Instance.
 */
using UnityEngine;

public class NewYearIconManager : MonoBehaviour {
    public static NewYearIconManager Instance;

	// Use this for initialization
	void Start () {
        Instance = this;
        reset();
	}
	
    public static void reset()
    {
        if (Instance != null)
        {
            if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.NewYearPack) || PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Uniform17))
            {
                Instance.gameObject.SetActive(false);
            }
        }
    }
}
