// Stand-in for the Unity engine's PlayerPrefs (UnityEngine), for the .NET build: typed values kept in
// a JSON file under Application.persistentDataPath, written on Save (and on Application.Quit).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;   // key -> "i:5", "s:text"

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? prefs;
				}
				return prefs;
			}
		}

		static string Get(string key, char type)
		{
			string v;
			return Prefs.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
		}

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = "i:" + value; }
		public static void SetString(string key, string value) { Prefs[key] = "s:" + value; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}
}
