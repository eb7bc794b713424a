// Stand-in for Unity's WWW (not Unity's code): an HTTP GET in the background. The setting
// TANKDESTROYER_URL_BASE (for instance http://127.0.0.1:8080) replaces the scheme, host and port
// of every address, so that a run or a test can serve the game's files on this machine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		internal static readonly List<WWW> pending = new List<WWW>();
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> download;
		string body = "";

		public WWW(string url)
		{
			string local = Environment.GetEnvironmentVariable("TANKDESTROYER_URL_BASE");
			if (!string.IsNullOrEmpty(local)) url = local.TrimEnd('/') + new Uri(url).PathAndQuery;
			download = Fetch(url);
			pending.Add(this);
		}

		static async Task<string> Fetch(string url)
		{
			using (HttpResponseMessage response = await client.GetAsync(url))
			{
				if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsStringAsync();
			}
		}

		public bool isDone { get; private set; }
		public string text => body;
		public string error { get; private set; }

		/// <summary>The engine looks once a frame, between Update and the coroutines.</summary>
		internal void Poll()
		{
			if (!download.IsCompleted) return;
			pending.Remove(this);
			if (download.IsCompletedSuccessfully) body = download.Result;
			else error = download.Exception?.GetBaseException().Message ?? "cancelled";
			isDone = true;
		}

		/// <summary>Form encoding: a space becomes '+'.</summary>
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
