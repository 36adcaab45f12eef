// Stand-in for UnityEngine.WWW (Unity 4): a real HTTP request. The game's URLs are placeholders: a
// setting (Redirect) points each at an address on this machine; a URL with no setting, or pointed
// elsewhere, and CreakPro's licence server always, are refused without leaving the machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		/// <summary>Where each of the game's URLs (by prefix) really goes: an address on this machine.</summary>
		public static readonly Dictionary<string, string> Redirect = new Dictionary<string, string>();
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string errorValue;
		bool finished;

		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null) { }

		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			string target = Target(url);
			if (target == null)
			{
				errorValue = "Couldn't resolve host: no setting points " + url + " at this machine";
				finished = true;
				return;
			}
			try
			{
				if (postData == null) request = client.GetAsync(target);
				else request = client.PostAsync(target, new ByteArrayContent(postData));
			}
			catch (Exception e)
			{
				errorValue = e.Message;
				finished = true;
			}
		}

		// CreakPro's licence server (its MD5 list) refuses every request: no setting redirects it.
		const string LicenceServer = "http://verify.example:8080/";

		static string Target(string url)
		{
			if (url.StartsWith(LicenceServer, StringComparison.Ordinal)) return null;
			foreach (KeyValuePair<string, string> kv in Redirect)
				if (url.StartsWith(kv.Key, StringComparison.Ordinal)) { url = kv.Value + url.Substring(kv.Key.Length); break; }
			Uri u;
			return Uri.TryCreate(url, UriKind.Absolute, out u) && u.IsLoopback ? url : null;
		}

		public bool isDone
		{
			get
			{
				if (finished) return true;
				if (!request.IsCompleted) return false;
				finished = true;
				try
				{
					HttpResponseMessage r = request.Result;
					body = r.Content.ReadAsByteArrayAsync().Result;
					if (!r.IsSuccessStatusCode) errorValue = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					errorValue = (e.InnerException ?? e).Message;
				}
				return true;
			}
		}

		/// <summary>Waits for the answer (the frame loop polls isDone instead).</summary>
		public void Wait()
		{
			if (request != null) try { request.Wait(); } catch (Exception) { }
		}

		public string error { get { return isDone ? errorValue : null; } }
		public string text { get { return isDone && body != null ? System.Text.Encoding.UTF8.GetString(body) : ""; } }
		public byte[] bytes { get { return isDone && body != null ? body : new byte[0]; } }
		[Obsolete("Please use WWW.text instead")]
		public string data { get { return text; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public Texture2D texture { get { return new Texture2D(1, 1); } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	public sealed class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}
}
