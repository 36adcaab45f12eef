/*
 * Keeps one pending Facebook post alive across scene loads and retries it on a real-time timer.
 * SetParameters stores the post's fields, and every 15 seconds Update checks whether posting is
 * possible, posts once and then destroys itself.
 */
using UnityEngine;

public class FaceBookPoster : MonoBehaviour {

	private string messageFacebook = null;
	private string linkFacebook = null;
	private string linknameFacebook = null;
	private string imagelinkFacebook = null;
	private string imagecaptionFacebook = null;
	private bool destroyThis;

	private float nextCheckTime;
	/// <summary>
	/// Seconds of real time between checks. Because realtimeSinceStartup is used, pausing via
	/// timeScale does not stop the timer.
	/// </summary>
	private readonly float reFreshTime = 15f;

	private int loopsDone;

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(transform.gameObject);
		Debug.Log("FacebookPoster created");
	}
	
	// Use this for initialization
	void Start () {
		nextCheckTime = Time.realtimeSinceStartup + reFreshTime;
	}
	
	/// <summary>
	/// Fields still null when a check succeeds are posted as null, so this needs to run before the
	/// first 15 seconds pass.
	/// </summary>
	public void SetParameters(string message, string link, string linkname, string imagelink, string imagecaption) {
		messageFacebook = message;
		linkFacebook = link;
		linknameFacebook = linkname;
		imagelinkFacebook = imagelink;
		imagecaptionFacebook = imagecaption;
	}

	// Update is called once per frame
	void Update () {
		if (Time.realtimeSinceStartup > nextCheckTime){
			nextCheckTime = Time.realtimeSinceStartup + reFreshTime;

			if (SocialNetworking.isFacebookPostable())
			{
				SocialNetworking.PostMessageWithLinkAndLinkToImageFacebook(messageFacebook, linkFacebook, linknameFacebook, imagelinkFacebook, imagecaptionFacebook);
				destroyThis = true;
			}

			loopsDone++;
			// loopsDone exceeds 5 on the sixth check, so the object gives up after about 90
			// seconds without posting.
			if (loopsDone > 5){
				destroyThis = true;
			}
		}

		if (destroyThis){
			Debug.Log("FacebookPoster destoyed");
			Destroy(transform.gameObject);
		}		

	}
}
