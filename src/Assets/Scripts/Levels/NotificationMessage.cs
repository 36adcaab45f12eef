using UnityEngine;

public class NotificationMessage
{
	public enum MessagePriority { Normal }

	public string text;
	public float visibleTime;
	public Vector3 position;
	public bool onScreen; // position on the 2D camera; otherwise a point in the world
	public MessagePriority priority;
	public string style; // the EZ GUI text style, also the name of the shown label

	public NotificationMessage(string text, float visibleTime, Vector3 position, bool onScreen, string style)
		: this(text, visibleTime, position, onScreen, MessagePriority.Normal, style)
	{
	}

	public NotificationMessage(string text, float visibleTime, Vector3 position, bool onScreen, MessagePriority priority, string style)
	{
		this.text = text;
		this.visibleTime = visibleTime;
		this.position = position;
		this.onScreen = onScreen;
		this.priority = priority;
		this.style = style;
	}
}
