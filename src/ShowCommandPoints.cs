/*
 * Queues floating notifications at a world position for a command point gain or loss, plus a
 * second label for collectable pickups.
 */
using UnityEngine;

public class ShowCommandPoints : MonoBehaviour
{
	public void InstantiateCommandPointsText(int amount, Vector3 position, float yIncrement, CommandPoints.CommandPointsType commandPointsType)
	{
		NotificationMessage message;
		if (MenuProperties.nextMissionIsZombie)
		{
			// Amounts within ±999 show as plain numbers and larger ones go through
			// Functions.GetSpaceToCPAmount. Zero or negative amounts use the negative style in
			// both modes, while positive ones pick the zombie or the normal style.
			message = new NotificationMessage((Mathf.Abs(amount) <= 999) ? amount.ToString() : Functions.GetSpaceToCPAmount(amount.ToString()), GameSettings.notificationCommandPointsVisibleTime, position, false, (amount <= 0) ? "scorenegativeez" : "scorezombieez");
		}
		else
		{
			message = new NotificationMessage((Mathf.Abs(amount) <= 999) ? amount.ToString() : Functions.GetSpaceToCPAmount(amount.ToString()), GameSettings.notificationCommandPointsVisibleTime, position, false, (amount <= 0) ? "scorenegativeez" : "scoreez");
		}
		NotificationManagerNew.AddNotificationMessageToQueue("sametime", message);
		string text = string.Empty;
		bool flag = true;
		// Only intel, card, dropped intel, dog tag, WMD and snowman types get the extra label,
		// placed 5 units above the amount; other types leave flag false and add nothing.
		switch (commandPointsType)
		{
		case CommandPoints.CommandPointsType.Intelligence:
		case CommandPoints.CommandPointsType.Card:
		case CommandPoints.CommandPointsType.DropIntelligence:
			text = TextManager.GetText("NOTIFICATION_INTEL_FOUND");
			break;
		case CommandPoints.CommandPointsType.SmallDogTags:
			text = TextManager.GetText("NOTIFICATION_DOG_TAG_FOUND");
			break;
		case CommandPoints.CommandPointsType.WMD:
			text = TextManager.GetText("NOTIFICATION_WMD_DISARMED");
			break;
		case CommandPoints.CommandPointsType.Snowman:
			text = TextManager.GetText("NOTIFICATION_FROSTY_NEUTRALIZED");
			break;
		default:
			flag = false;
			break;
		}
		if (flag)
		{
			message = new NotificationMessage(text, GameSettings.notificationCollectableVisibleTime, position + new Vector3(0f, 5f, 0f), false, "ammopickupez");
			NotificationManagerNew.AddNotificationMessageToQueue("sametime", message);
		}
	}
}
