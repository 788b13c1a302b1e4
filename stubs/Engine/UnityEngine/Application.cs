// Stand-in for the Unity engine's services: Application, PlayerPrefs, Resources, Input, Time, Random, Debug, audio,
// colliders and the Android bridge. The host program plays the editor's part; sounds, addresses and screenshots are printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxEditor, WindowsEditor, OSXEditor, Android, IPhonePlayer }

	public enum KeyCode { None, Escape }

	public static class Application
	{
		static string dataPath;

		public static int targetFrameRate { get; set; }
		public static bool isEditor { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
		public static event Action quitting;

		public static string persistentDataPath {
			get {
				if (dataPath == null)
					persistentDataPath = Environment.GetEnvironmentVariable("GARDEN_DATA") ?? Path.Combine(AppContext.BaseDirectory, "save");
				return dataPath;
			}
			set {
				dataPath = value;
				Directory.CreateDirectory(value);
				PlayerPrefs.Forget();
			}
		}

		public static void Quit() {
			if (Host.QuitRequested)
				return;
			Host.QuitRequested = true;
			if (quitting != null)
				quitting();
		}

		public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }

		public static void CaptureScreenshot(string filename) {
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
			Console.WriteLine("[screenshot] " + filename);
		}

		public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestScene(name); }
	}

	/// <summary>
	/// Settings kept in a tab-separated file under persistentDataPath, written on each change.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.tsv"); } }

		internal static void Forget() { values = null; }

		static Dictionary<string, string> Values {
			get {
				if (values == null)
					values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return values;
			}
		}

		static void Set(string key, string value) {
			Values[key] = value;
			Save();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void Save() {
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	/// <summary>
	/// Reads Resources/&lt;name&gt;.tsv beside the built game.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".tsv");
			return File.Exists(file) ? (T)(Object)new TextAsset(Path.GetFileName(path), File.ReadAllText(file)) : null;
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && Host.backThisFrame; }
	}

	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Host.time; } }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = clip != null;
			if (isPlaying)
				Console.WriteLine(string.Format("[sound] {0}{1} (volume {2})", clip.name, loop ? ", looping" : "", volume.ToString(CultureInfo.InvariantCulture)));
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
			if (clip != null)
				Console.WriteLine(string.Format("[sound] {0} (volume {1})", clip.name, (volume * volumeScale).ToString(CultureInfo.InvariantCulture)));
		}
	}

	public class BoxCollider2D : Behaviour {}

	/// <summary>
	/// Java calls exist on an Android device only; here they compile and refuse.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("Android only"); }
		public T GetStatic<T>(string field) { throw new NotSupportedException("Android only"); }
		public void Call(string method, params object[] args) { throw new NotSupportedException("Android only"); }
		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) {}
	}
}
