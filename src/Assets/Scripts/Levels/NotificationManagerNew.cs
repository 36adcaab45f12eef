using UnityEngine;
using System.Collections.Generic;

// Named queues of on-screen messages: a queue shows all its messages at once, or one (a pair) after another.
public static class NotificationManagerNew
{
	class NotificationQueue
	{
		public List<NotificationMessage> messages = new List<NotificationMessage>();
		public int messagesAtOnce; // 0: all of them
		public float delay; // wait before the next message; 0: as long as the shown one is visible
		public float nextShowTime;
	}

	static Dictionary<string, NotificationQueue> queues = new Dictionary<string, NotificationQueue>();

	public static void Init()
	{
		queues.Clear();
		AddNewQueue("sametime", true);
		AddNewQueue("oneattime", false);
		AddNewQueue("oneattimeshort", false, 0.3f);
		AddNewQueue("finalmessage", false);
		AddNewQueue("missionpairs", false);
		queues["missionpairs"].messagesAtOnce = 2;
	}

	public static void AddNewQueue(string queueName, bool showAllAtSameTime)
	{
		AddNewQueue(queueName, showAllAtSameTime, 0);
	}

	public static void AddNewQueue(string queueName, bool showAllAtSameTime, float delay)
	{
		NotificationQueue queue = new NotificationQueue();
		queue.messagesAtOnce = showAllAtSameTime ? 0 : 1;
		queue.delay = delay;
		queues[queueName] = queue;
	}

	public static void AddNotificationMessageToQueue(string queueName, NotificationMessage message)
	{
		if (queues.Count == 0) Init();
		if (!queues.ContainsKey(queueName)) AddNewQueue(queueName, false);
		queues[queueName].messages.Add(message);

		if (Object.FindObjectOfType(typeof(NotificationManagerEZ)) == null)
		{
			new GameObject("NotificationManagerEZ").AddComponent<NotificationManagerEZ>();
		}
	}

	public static bool AreThereAnyMessagesInQueue(string queueName)
	{
		return queues.ContainsKey(queueName) && queues[queueName].messages.Count > 0;
	}

	public static void ShowAllNotificationMessagesFromQueue(string queueName)
	{
		while (AreThereAnyMessagesInQueue(queueName))
		{
			ShowNotificationMessageFromQueue(queueName);
		}
	}

	// Shows the next message(s) of the queue; returns the time to wait before the next ones.
	public static float ShowNotificationMessageFromQueue(string queueName)
	{
		NotificationQueue queue = queues[queueName];
		int count = queue.messagesAtOnce == 0 ? queue.messages.Count : Mathf.Min(queue.messagesAtOnce, queue.messages.Count);
		float waitTime = queue.delay;
		for (int i = 0; i < count; i++)
		{
			NotificationManagerEZ.Show(queue.messages[0]);
			if (queue.delay == 0) waitTime = Mathf.Max(waitTime, queue.messages[0].visibleTime);
			queue.messages.RemoveAt(0);
		}
		queue.nextShowTime = Time.time + waitTime;
		return waitTime;
	}

	// Called every frame by the NotificationManagerEZ in the scene.
	public static void Update()
	{
		foreach (string queueName in new List<string>(queues.Keys))
		{
			NotificationQueue queue = queues[queueName];
			if (queue.messages.Count > 0 && (queue.messagesAtOnce == 0 || Time.time >= queue.nextShowTime))
			{
				ShowNotificationMessageFromQueue(queueName);
			}
		}
	}
}
