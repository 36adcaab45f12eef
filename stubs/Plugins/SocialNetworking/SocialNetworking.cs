// Stand-in for the social-networking native binding: no Facebook account on the device, so nothing is postable;
// calls are recorded in Calls.
using System.Collections.Generic;

public static class SocialNetworking
{
	public static readonly List<string> Calls = new List<string>();

	public static bool isFacebookPostable() { return false; }

	public static void PostMessageWithLinkAndLinkToImageFacebook(string message, string link, string linkName, string imageLink, string imageCaption)
	{
		Calls.Add("PostMessageWithLinkAndLinkToImageFacebook(" + message + ", " + link + ", " + linkName + ", " + imageLink + ", " + imageCaption + ")");
	}
}
