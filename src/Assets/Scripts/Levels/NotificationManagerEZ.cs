using UnityEngine;

// Shows the messages of NotificationManagerNew's queues as EZ GUI texts, each for its visible time.
public class NotificationManagerEZ : MonoBehaviour
{
	public enum NotificationTypeEZ { MissionStart }

	const float distanceFrom2DCamera = 5.0f;

	void Update()
	{
		NotificationManagerNew.Update();
	}

	void OnDestroy()
	{
		// the level is over: its waiting messages go with it
		NotificationManagerNew.Init();
	}

	public static void Show(NotificationMessage message)
	{
		GameObject label = new GameObject(message.style);
		label.tag = "Notification";
		label.AddComponent<SpriteText>().Text = message.text;

		Camera camera2D = message.onScreen ? CameraSelector.GetOrtho() : null;
		if (camera2D != null)
		{
			label.transform.position = camera2D.transform.position + message.position + new Vector3(0, 0, distanceFrom2DCamera);
		}
		else
		{
			label.transform.position = message.position;
		}
		Destroy(label, message.visibleTime);
	}
}
