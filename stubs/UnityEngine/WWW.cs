// Stand-in of the Unity engine's WWW download: fetches its address over HTTP. A relative address, as
// in a web build, is taken against the setting HIGHSCORE_URL (this machine's loopback by default).
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public class WWW {
		static readonly HttpClient client = new HttpClient();
		readonly Task<(string text, string error)> request;

		public WWW(string url) {
			Uri page = new Uri(Environment.GetEnvironmentVariable("HIGHSCORE_URL") ?? "http://127.0.0.1:5080/");
			request = Fetch(new Uri(page, url));
		}

		static async Task<(string, string)> Fetch(Uri address) {
			try {
				HttpResponseMessage response = await client.GetAsync(address);
				if (!response.IsSuccessStatusCode) return ("", (int)response.StatusCode + " " + response.ReasonPhrase);
				return (await response.Content.ReadAsStringAsync(), null);
			} catch (HttpRequestException e) {
				return ("", e.Message);
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.Result.text; } }
		// Null on success.
		public string error { get { return request.Result.error; } }

		public static string EscapeURL(string value) { return WebUtility.UrlEncode(value); }
	}
}
