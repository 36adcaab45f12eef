/*
 * Receives, by method name, the offers and age-check notifications registered in ZalrizoStuff and
 * turns the age-check results into that class's shared static flags. A pending dialog allows UI; a
 * met criterion blocks UI and allows telemetry; an unmet one only blocks UI, leaving telemetry
 * unchanged. The offers handlers only write log lines.
 */
using UnityEngine;

public class ZalrizoCallbacks : MonoBehaviour {

	// Terms Callbacks
	void OnAgeVerificationPendingDialogDisplay ( string message ) {
		Debug.Log("[TermsTestMenu] OnAgeVerificationPendingDialogDisplay message received");
		ZalrizoStuff.canShowUI = true;
	}
	
	public void OnAgeVerificationCriteriaMet ( string message ) {
		Debug.Log("[OffersTestMenu] OnAgeVerificationCriteriaMet message received");
		
		ZalrizoStuff.canShowUI = false;
		ZalrizoStuff.telemeryAllowed = true;
		
		Debug.Log("OnAgeVerificationCriteriaMet");
	}
	
	public void OnAgeVerificationCriteriaNotMet ( string message ) {
		Debug.Log("[OffersTestMenu] OnAgeVerificationCriteriaNotMet message received");
		
		ZalrizoStuff.canShowUI = false;
	}
	
	void OnPauseDrawing () {
		Debug.Log("Offers pause drawing.");
	}
	
	void OnRestartDrawing () {
		Debug.Log("Offers restart drawing.");
	}
	
	void OnInstalledVersionDiffers () {
		Debug.Log("Offers InstalledVersion Differs.");
	}
	
	void OnOffersReleased () {
		Debug.Log(" Offers Released");
	}
	
	void OnOffersClosed () {
		Debug.Log("Offers Closed");
	}
}
