using UnityEngine;

// The specialist offer popup (Resources "Specialist/SpecialistTuisong...").
public class SpecialTuisong : MonoBehaviour
{
	public void Close()
	{
		Destroy(gameObject);
	}
}
