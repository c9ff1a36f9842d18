// A plain stand-in of the Unity engine: WWW and WWWForm, a real HTTP POST in the background.
// Host.urlHosts maps a URL's host to an address on this machine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		readonly Task<byte[]> request;
		string failure;

		public WWW(string url, WWWForm form)
		{
			Uri uri = new Uri(url);
			string to;
			if (Host.urlHosts.TryGetValue(uri.Host, out to)) uri = new Uri(uri.Scheme + "://" + to + uri.PathAndQuery);
			System.Collections.Specialized.NameValueCollection values = new System.Collections.Specialized.NameValueCollection();
			foreach (KeyValuePair<string, string> f in form.fields) values.Add(f.Key, f.Value);
			request = Task.Run(() =>
			{
				try { using (WebClient c = new WebClient()) return c.UploadValues(uri, "POST", values); }
				catch (Exception e) { failure = e.Message; return new byte[0]; }
			});
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(request.Result) : ""; } }
		public Texture2D texture { get { return new Texture2D(1, 1); } }
	}
}
