// Stand-in for UnityEngine.PlayerPrefs (not Unity itself): values in memory, written through to one
// JSON file so that a saved game survives a restart of the program.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		/// <summary>The file the prefs live in; next to the program unless the host points it elsewhere.</summary>
		public static string FilePath = Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.json");

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				return values;
			}
		}

		/// <summary>Forgets what is in memory; with wipe, the file too.</summary>
		internal static void Reset(bool wipe = true)
		{
			values = null;
			if (wipe && File.Exists(FilePath)) File.Delete(FilePath);
		}

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}
		static JsonElement? Get(string key)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) ? e : null;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement? e = Get(key);
			return e.HasValue && e.Value.ValueKind == JsonValueKind.Number && e.Value.TryGetInt32(out int i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			JsonElement? e = Get(key);
			return e.HasValue && e.Value.ValueKind == JsonValueKind.Number ? e.Value.GetSingle() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement? e = Get(key);
			return e.HasValue && e.Value.ValueKind == JsonValueKind.String ? e.Value.GetString() : defaultValue;
		}
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}
}
