using UnityEngine;

namespace Syderex {
	/// <summary>
	/// Settings by key on PlayerPrefs; a bool is stored as the int 0 or 1.
	/// </summary>
	public static class Storage {
		public static bool Load(string key, bool def) {
			return Load(key, def ? 1 : 0) != 0;
		}

		public static int Load(string key, int def) {
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : def;
		}

		public static void Save(string key, bool value) {
			Save(key, value ? 1 : 0);
		}

		public static void Save(string key, int value) {
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
		}
	}
}
