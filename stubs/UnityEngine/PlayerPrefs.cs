// Stand-in for Unity's PlayerPrefs: strings and ints kept in PlayerPrefs.json under
// Application.persistentDataPath, so that progress survives a restart. Set changes memory; Save,
// and Application.Quit, write the file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
		}

		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Current
		{
			get
			{
				if (store == null)
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		public static string GetString(string key) { return Current.strings.TryGetValue(key, out string v) ? v : ""; }

		public static void SetString(string key, string value) { Current.strings[key] = value; }

		public static int GetInt(string key) { return Current.ints.TryGetValue(key, out int v) ? v : 0; }

		public static void SetInt(string key, int value) { Current.ints[key] = value; }

		public static void Save()
		{
			if (store != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}

		internal static void Forget() { store = null; }
	}
}
