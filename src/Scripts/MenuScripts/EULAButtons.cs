/*
 * Each method opens a URL looked up from the text table by its key.
 */
using UnityEngine;

public class EULAButtons : MonoBehaviour {

	void LaunchEULA() {
		Application.OpenURL(TextManager.GetText("ZALRIZO_EULA_LINK_ANDROID"));
	}
	
	void LaunchPP() {
		Application.OpenURL(TextManager.GetText("ZALRIZO_PP_LINK"));
	}
	
	void LaunchTOS() {
		Application.OpenURL(TextManager.GetText("ZALRIZO_TOS_LINK"));
	}
}
