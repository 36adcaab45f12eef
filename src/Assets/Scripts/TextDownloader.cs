using UnityEngine;
using System.Collections;

// Resources "Downloader/downloader": fetches the values sheet for CSVvalueGetter, then goes away.
public class TextDownloader : MonoBehaviour
{
	public void Download(string url)
	{
		StartCoroutine(DownloadText(url));
	}

	IEnumerator DownloadText(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			CSVvalueGetter.SetItemInfoText(www.text);
		}
		else
		{
			Debug.Log("CSV download failed: " + www.error);
		}
		Destroy(gameObject);
	}
}
