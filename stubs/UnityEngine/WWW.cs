// Stand-in for Unity's WWW, which cannot run here: an http GET through HttpClient with the given
// headers, or a file:// read from disk, done in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		private static HttpClient client = new HttpClient ();
		private Task task;
		private byte[] bytes;
		public string error;
		public string text;

		public WWW(string url) : this(url, null, null){
		}
		/// <summary>
		/// postData is ignored and the request is always a GET, whereas Unity's WWW sends a POST
		/// when postData is given.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string,string> headers){
			task = Task.Run (async () => {
				try {
					if (url.StartsWith ("file://")) {
						bytes = File.ReadAllBytes (new Uri (url).LocalPath);
					} else {
						HttpRequestMessage request = new HttpRequestMessage (HttpMethod.Get, url);
						foreach (KeyValuePair<string,string> header in headers ?? new Dictionary<string,string> ()) {
							request.Headers.TryAddWithoutValidation (header.Key, header.Value);
						}
						HttpResponseMessage response = await client.SendAsync (request);
						bytes = await response.Content.ReadAsByteArrayAsync ();
						if (!response.IsSuccessStatusCode) {
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
					text = Encoding.UTF8.GetString (bytes);
				} catch (Exception e) {
					error = e.Message;
				}
			});
		}
		public bool isDone {
			get { return task.IsCompleted; }
		}
		public Texture2D texture {
			get { return new Texture2D (bytes); }
		}
	}
}
