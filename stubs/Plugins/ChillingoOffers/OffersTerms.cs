// Stand-in for the Chillingo (here 'Zalrizo') Offers and Terms bindings: no offers and no terms dialog to show,
// so no callback is ever sent; each call is recorded in Offers.Calls / Terms.Calls.
using System.Collections.Generic;

public static class Offers
{
	public enum OffersInterfaceOrientationMask { OffersInterfaceOrientationMaskAll }
	public enum OffersAndroidStoreType { OffersAndroidStoreNone }
	public enum OffersCallbackIdentifier { OffersCallbackInterfaceViewControllerWillDisplay, OffersCallbackInterfaceViewControllerWillHide, OffersCallbackOffersReleased, OffersCallbackOffersClosed }
	public enum OffersUIUpdateMethod { OffersUIUpdatedViaClosing }

	public static readonly List<string> Calls = new List<string>();

	public static void initialiseOffersSession(string deviceType, OffersInterfaceOrientationMask orientation, OffersAndroidStoreType store) { Calls.Add("initialiseOffersSession(" + deviceType + ", " + orientation + ", " + store + ")"); }
	public static void registerForOffersNotification(OffersCallbackIdentifier id, string objectName, string method) { Calls.Add("registerForOffersNotification(" + id + ", " + objectName + ", " + method + ")"); }
	public static void setOffersUpdateMethod(OffersUIUpdateMethod method) { Calls.Add("setOffersUpdateMethod(" + method + ")"); }
	public static void closeOffersSession() { Calls.Add("closeOffersSession()"); }
}

public static class Terms
{
	public enum AgeVerificationCallbackIdentifier { AgeVerificationCriteriaMet, AgeVerificationCriteriaNotMet, AgeVerificationCriteriaPendingDialogDisplay }

	public static readonly List<string> Calls = new List<string>();

	public static void registerForTermsNotification(AgeVerificationCallbackIdentifier id, string objectName, string method) { Calls.Add("registerForTermsNotification(" + id + ", " + objectName + ", " + method + ")"); }
	public static void showTermsUI() { Calls.Add("showTermsUI()"); }
	public static void closeTermsSession() { Calls.Add("closeTermsSession()"); }
}
