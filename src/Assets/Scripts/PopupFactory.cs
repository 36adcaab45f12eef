using UnityEngine;

// Makes the game's popups from the popup prefab; the PopupController on it shows them and calls back with the button pressed.
public static class PopupFactory
{
	public const string popupPrefabPath = "Notifications/Popup";
	public static float popupDelay = 0.5f;

	public static PopupController CreateSingleButton(PopupController.PopupImage image, string text, string buttonText)
	{
		return CreateSingleButton(image, string.Empty, text, buttonText);
	}

	public static PopupController CreateSingleButton(PopupController.PopupImage image, string topic, string text, string buttonText)
	{
		PopupController popup = Create(PopupController.PopupType.OneButtonCloseNotification, image, topic, text);
		popup.button1Text = buttonText;
		return popup;
	}

	public static PopupController CreateTwoButton(PopupController.PopupImage image, string topic, string text, string button1Text, string button2Text, PopupController.ButtonActionType button1Action, PopupController.ButtonActionType button2Action)
	{
		PopupController popup = Create(PopupController.PopupType.TwoButtonChoice, image, topic, text);
		popup.button1Text = button1Text;
		popup.button2Text = button2Text;
		popup.button1Action = button1Action;
		popup.button2Action = button2Action;
		return popup;
	}

	// a notice with an OK button; the call method gets PopupResult.Close
	public static PopupController CreateCustomPopup(string topic, string text)
	{
		return CreateCustomPopup(topic, text, null);
	}

	public static PopupController CreateCustomPopup(string topic, string text, PopupCallMethod callMethod)
	{
		PopupController popup = CreateSingleButton(PopupController.PopupImage.Basic, topic, text, TextManager.GetText("OK"));
		popup.popupCallmethod = callMethod;
		return popup;
	}

	// a NO / YES question; the call method gets PopupResult.Close or PopupResult.OK, highlightID 1 or 2 lights YES or NO
	public static PopupController CreateCustomPopup(PopupController.PopupImage image, string topic, string text, PopupCallMethod callMethod, int highlightID)
	{
		PopupController popup = CreateTwoButton(image, topic, text, TextManager.GetText("NO"), TextManager.GetText("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.Close);
		popup.popupCallmethod = callMethod;
		popup.HighlightID = highlightID;
		return popup;
	}

	// the question before a purchase through the payment SDK
	public static PopupController CreateSDKPopup(string text, PopupCallMethod callMethod, int highlightID)
	{
		return CreateCustomPopup(PopupController.PopupImage.Basic, string.Empty, text, callMethod, highlightID);
	}

	static PopupController Create(PopupController.PopupType type, PopupController.PopupImage image, string topic, string text)
	{
		GameObject popupObject = (GameObject)Object.Instantiate(Resources.Load(popupPrefabPath, typeof(GameObject)));
		PopupController popup = popupObject.GetComponent<PopupController>();
		popup.ourType = type;
		popup.ourImage = image;
		popup.topicText = topic;
		popup.textToShow = text;
		popup.UpdateImage(popup.popupWidth / 2, popup.popupHeight / 2);
		return popup;
	}
}
