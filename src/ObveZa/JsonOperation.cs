/*
 * Sends one HTTP request synchronously and reports the outcome through callbacks: Start builds the
 * form, blocks until the reply body is read, stores it, then calls success or failure. GetJson
 * parses the stored body, so it needs Start to have run first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	// POSTs the pairs as a form; GAME_SERVER, when set, replaces the scheme, host and port of the URL.
	public class JsonOperation
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly string url;
		readonly Action success;
		readonly Action failure;
		readonly string[] namesAndValues;
		string text;

		internal JsonOperation(string url, Action success, Action failure, string[] namesAndValues)
		{
			this.url = url;
			this.success = success;
			this.failure = failure;
			this.namesAndValues = namesAndValues;
		}

		public void Start()
		{
			var form = new List<KeyValuePair<string, string>>();
			// A trailing name without a value is dropped: the strings a, 1, b send only a=1.
			for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
				form.Add(new KeyValuePair<string, string>(namesAndValues[i], namesAndValues[i + 1] ?? string.Empty));
			bool ok;
			try
			{
				using (var response = client.PostAsync(ServerUrl(), new FormUrlEncodedContent(form)).GetAwaiter().GetResult())
				{
					text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					ok = response.IsSuccessStatusCode;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
			{
				// A timeout after 10 seconds or a network error counts as failure, and no new body
				// is stored.
				ok = false;
			}
			if (ok && success != null) success();
			if (!ok && failure != null) failure();
		}

		public T GetJson<T>()
		{
			return JsonSerializer.Deserialize<T>(text, new JsonSerializerOptions { IncludeFields = true });
		}

		string ServerUrl()
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			// Only the path and query of url are kept, appended to the server value with its
			// trailing slash removed.
			return string.IsNullOrEmpty(server) ? url : server.TrimEnd('/') + new Uri(url).PathAndQuery;
		}
	}
}
