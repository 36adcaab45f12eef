/*
 * Points every button in specalistButtons at the given behaviour as the target its UIActionBtn
 * invokes, so each element needs that component.
 */
using UnityEngine;

public class SpecialistSelectionUpdate : MonoBehaviour {

	public GameObject[] specalistButtons;
	
	public void AttachButtons(MonoBehaviour attachBehaviour)
	{
		foreach(GameObject button in specalistButtons)
		{
			button.GetComponent<UIActionBtn>().scriptWithMethodToInvoke = attachBehaviour;
		}
	}	

}
