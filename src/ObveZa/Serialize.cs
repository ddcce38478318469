/*
 * Stores objects as JSON strings under PlayerPrefs keys, fields included; Load gives null for a
 * missing key, and Commit calls PlayerPrefs.Save to persist them.
 */
using System.Text.Json;
using UnityEngine;

namespace ObveZa.Basic.Data
{
	// Keeps a value's public fields as JSON text in PlayerPrefs.
	public static class Serialize
	{
		public enum Key
		{
			SaveData_DragonJewels,
			StageStarsData,
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static void Save<T>(string key, T value)
		{
			PlayerPrefs.SetString(key, JsonSerializer.Serialize(value, options));
		}

		public static T Load<T>(string key) where T : class
		{
			return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), options) : null;
		}

		public static void Commit()
		{
			PlayerPrefs.Save();
		}
	}
}
