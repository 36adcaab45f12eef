using UnityEngine;
using System.Collections.Generic;

// Popups with item icons (Resources "Notifications/PopupImages/<icon>"): a reward notice, or a YES / NO question.
public static class PopupManager
{
	public enum PopImage { AirstrikeIcon, BazookaIcon, CpIcon, GrenadeIcon, MedalIcon, Specialist_Paratrooper, Uniform02, Uniform05, Uniform07, Uniform14, Uniform16, Uniform17 }

	static List<PopupController> popups = new List<PopupController>();

	public static void CreatePopup(List<PopImage> images, string text, bool isAward)
	{
		CreatePopup(images, text, isAward, null);
	}

	public static void CreatePopup(PopImage image, string text, bool isAward, PopupCallMethod callMethod)
	{
		CreatePopup(new List<PopImage> { image }, text, isAward, callMethod);
	}

	static void CreatePopup(List<PopImage> images, string text, bool isAward, PopupCallMethod callMethod)
	{
		PopupController popup;
		if (isAward)
		{
			popup = PopupFactory.CreateCustomPopup(string.Empty, text, callMethod);
		}
		else
		{
			popup = PopupFactory.CreateCustomPopup(PopupController.PopupImage.Basic, string.Empty, text, callMethod, 1);
		}
		popup.isPropAward = isAward;

		Transform firstIcon = popup.popupImage;
		for (int i = 0; i < images.Count; i++)
		{
			Transform icon = firstIcon;
			if (i > 0)
			{
				icon = (Transform)Object.Instantiate(firstIcon);
				icon.parent = firstIcon.parent;
				icon.localPosition = firstIcon.localPosition + new Vector3(firstIcon.localScale.x * 4 * i, 0, 0);
			}
			icon.renderer.material.mainTexture = Resources.Load("Notifications/PopupImages/" + images[i].ToString().ToLower(), typeof(Texture2D)) as Texture2D;
		}
		popups.RemoveAll(p => p == null);
		popups.Add(popup);
	}

	public static void ClosePops()
	{
		foreach (PopupController popup in popups)
		{
			if (popup != null) popup.Remove();
		}
		popups.Clear();
	}
}
