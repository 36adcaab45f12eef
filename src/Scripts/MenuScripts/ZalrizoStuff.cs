/*
 * Holds static flags for the offers and terms sessions and sets those sessions up. Awake clears
 * the flags, registers the notification handlers and opens an offers session, and
 * OnApplciationExit closes both the offers and terms sessions. The flags are then changed by the
 * handlers in ZalrizoCallbacks.
 */
using UnityEngine;

public class ZalrizoStuff : MonoBehaviour {
	
	static bool useCustomSkin = false;
	
	public static bool canShowUI = false;
	/// <summary>
	/// Becomes true once age verification is reported as met; Awake does not reset it.
	/// </summary>
	public static bool telemeryAllowed = false;
	
	public static void Awake () {
		useCustomSkin = false;
		canShowUI = false;
		RegisterCallBacks();
		
		Offers.initialiseOffersSession("universal", Offers.OffersInterfaceOrientationMask.OffersInterfaceOrientationMaskAll, Offers.OffersAndroidStoreType.OffersAndroidStoreNone);
	}
	
	/// <summary>
	/// Handlers are given as strings, so each method name here must match a method of
	/// ZalrizoCallbacks letter for letter.
	/// </summary>
	static void RegisterCallBacks() {
		Offers.registerForOffersNotification( Offers.OffersCallbackIdentifier.OffersCallbackInterfaceViewControllerWillDisplay, 
												"ZalrizoCallbacks", "OnPauseDrawing" );

		Offers.registerForOffersNotification( Offers.OffersCallbackIdentifier.OffersCallbackInterfaceViewControllerWillHide, 
												"ZalrizoCallbacks", "OnRestartDrawing" );
		
		Offers.registerForOffersNotification( Offers.OffersCallbackIdentifier.OffersCallbackOffersReleased, 
												"ZalrizoCallbacks", "OnOffersReleased" );
											
		Offers.registerForOffersNotification( Offers.OffersCallbackIdentifier.OffersCallbackOffersClosed, 
												"ZalrizoCallbacks", "OnOffersClosed" );
		
		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.AgeVerificationCriteriaMet, 
												"ZalrizoCallbacks", "OnAgeVerificationCriteriaMet" );

		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.AgeVerificationCriteriaNotMet, 
												"ZalrizoCallbacks", "OnAgeVerificationCriteriaNotMet" );
		
		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.AgeVerificationCriteriaPendingDialogDisplay, 
												"ZalrizoCallbacks", "OnAgeVerificationPendingDialogDisplay" );
		
		Offers.setOffersUpdateMethod(Offers.OffersUIUpdateMethod.OffersUIUpdatedViaClosing);

	}
	
	/// <summary>
	/// ActivateOffers and DeactivateOffers only write a log line.
	/// </summary>
	public static void ActivateOffers() {
		Debug.Log("======Activate Offers");
	}
	
	public static void DeactivateOffers() {
		Debug.Log("------DeActivate Offers");
	}
	
	public static void OnApplciationExit() {
		Offers.closeOffersSession();
		Terms.closeTermsSession();
	}
	
	public static void OnGUI () {
	}
	
}
