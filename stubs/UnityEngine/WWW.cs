// Stand-in for the engine's WWW: real HTTP through HttpClient, and file:// read from disk. When
// UNITY_HTTP_SERVER is set (for example http://127.0.0.1:8080), every http(s) request goes to that
// server, keeping its path and query, instead of the host in the URL.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(5) })
		{
			Timeout = TimeSpan.FromSeconds(30)
		};

		readonly Task task;
		string errorField;
		byte[] bytesField;

		public WWW(string url)
		{
			this.url = url;
			task = Fetch(url, null);
		}

		/// <summary>A POST of the form's fields.</summary>
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Fetch(url, form);
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		/// <summary>Null while running and on success.</summary>
		public string error
		{
			get { return isDone ? errorField : null; }
		}

		public byte[] bytes
		{
			get { return (isDone ? bytesField : null) ?? new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		/// <summary>A blank texture of the downloaded image's size.</summary>
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}

		/// <summary>A silent clip of the downloaded file.</summary>
		public AudioClip audioClip
		{
			get { return AudioClip.FromFile(url, bytes); }
		}

		public AudioClip GetAudioClip(bool threeD)
		{
			return audioClip;
		}

		public void Dispose()
		{
		}

		internal void WaitUntilDone()
		{
			task.Wait();
		}

		/// <summary>Where a request is sent: UNITY_HTTP_SERVER, when set, stands for the URL's scheme, host and port.</summary>
		public static string Redirect(string url)
		{
			var server = Environment.GetEnvironmentVariable("UNITY_HTTP_SERVER");
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.Scheme.StartsWith("http"))
				return url;
			return server.TrimEnd('/') + uri.PathAndQuery;
		}

		async Task Fetch(string address, WWWForm form)
		{
			try
			{
				if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					// file:///abs and file:////abs (a path that starts with '/' after file:///) are the same file.
					string local = "/" + Uri.UnescapeDataString(address.Substring("file://".Length)).TrimStart('/');
					bytesField = await File.ReadAllBytesAsync(local).ConfigureAwait(false);
					return;
				}
				var uri = new Uri(Redirect(address));
				using (var response = form == null ? await client.GetAsync(uri).ConfigureAwait(false)
					: await client.PostAsync(uri, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false))
				{
					bytesField = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						errorField = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorField = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}
	}

	public class WWWForm
	{
		internal readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> fields =
			new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new System.Collections.Generic.KeyValuePair<string, string>(fieldName, value));
		}
	}
}
