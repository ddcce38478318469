/*
 * Factory overloads that build a JsonOperation from a URL, optional success and failure callbacks
 * and alternating name and value strings; nothing is sent until Start is called on the result.
 */
using System;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	public static class JsonManager
	{
		public static JsonOperation Create(string url, params string[] namesAndValues)
		{
			return new JsonOperation(url, null, null, namesAndValues);
		}

		public static JsonOperation Create(string url, Action success, params string[] namesAndValues)
		{
			return new JsonOperation(url, success, null, namesAndValues);
		}

		public static JsonOperation Create(string url, Action success, Action failure, params string[] namesAndValues)
		{
			return new JsonOperation(url, success, failure, namesAndValues);
		}
	}
}
