// Engine stand-in (see Engine.cs): WWW and WWWForm over real HTTP (HttpClient).
// The request runs on the thread pool; its result is handed to the game in a frame (EngineHost.Tick),
// so isDone turns true between frames, never in the middle of the game's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var kv in fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public class WWW : CustomYieldInstruction
	{
		/// <summary>
		/// A request that has not ended after 30 seconds fails with the error "Request timeout" in
		/// this stub; Unity's WWW sets no timeout of its own.
		/// </summary>
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(30) };
		internal static int inFlight;
		internal static readonly SemaphoreSlim finished = new SemaphoreSlim(0);

		byte[] body = new byte[0];
		string err;
		Dictionary<string, string> headersIn = new Dictionary<string, string>();
		volatile bool done;

		readonly string url;
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		// A GET without postData, else a POST (a form, unless the headers give another Content-Type).
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Interlocked.Increment(ref inFlight);
			System.Threading.Tasks.Task.Run(async () =>
			{
				byte[] b = new byte[0]; string e = null; var h = new Dictionary<string, string>();
				try
				{
					if (url.StartsWith("file://")) b = File.ReadAllBytes(new Uri(url).LocalPath);
					else
					{
						var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
						if (postData != null) req.Content = new ByteArrayContent(postData);
						string type = "application/x-www-form-urlencoded";
						if (headers != null)
							foreach (var kv in headers)
							{
								if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) type = kv.Value;
								else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
							}
						if (req.Content != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
						using var resp = await client.SendAsync(req);
						b = await resp.Content.ReadAsByteArrayAsync();
						h["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
						foreach (var kv in resp.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
						foreach (var kv in resp.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
						if ((int)resp.StatusCode >= 400) e = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
				catch (Exception ex) { e = ex is OperationCanceledException ? "Request timeout" : ex.Message; }
				Runtime.mainThread.Enqueue(() => { body = b; err = e; headersIn = h; done = true; });
				Interlocked.Decrement(ref inFlight);
				finished.Release();
			});
		}

		public bool isDone => done;
		public override bool keepWaiting => !done;
		public string error => err;
		public byte[] bytes => body;
		public string text => new TextAsset(body).text;
		public Dictionary<string, string> responseHeaders => headersIn;
		public Texture2D texture
		{
			// Only the image's size is taken, so this texture's pixels stay blank, unlike Unity,
			// which decodes the downloaded PNG or JPEG into it.
			get { var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) }; t.LoadImage(body); return t; }
		}
	}
}
