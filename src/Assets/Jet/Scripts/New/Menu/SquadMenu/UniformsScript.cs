using UnityEngine;

// The logic of the uniform selection ("Logic" under UniformsRootScript).
public class UniformsScript : MonoBehaviour
{
	public Transform descTransform;
	public Transform buySection;

	public void AnimateOut()
	{
		iTween.MoveTo(descTransform.gameObject, iTween.Hash("position", descTransform.localPosition + new Vector3(-160, 0, 0), "easeType", "linear", "time", 0.2f, "isLocal", true));
		iTween.MoveTo(buySection.gameObject, iTween.Hash("position", buySection.localPosition + new Vector3(160, 0, 0), "easeType", "linear", "time", 0.2f, "isLocal", true));
	}

	// gives the uniform to the player (a gift or a reward), if not owned yet
	public static void GetSpecifiedUniforms(Uniforms.UniformTypes type)
	{
		ItemBase.ItemName itemName = Uniforms.UniformTypeToShopItem(type);
		if (!ShopInventory.IsItemBought(itemName))
		{
			ShopInventory.BuyItem(itemName);
		}
	}
}
