using UnityEngine;
using System.IO;
using System.Text.Json;
using System.Threading;

/// <summary>
/// Keeps the game data in a JSON file under persistentDataPath: loaded at Init, written every few
/// seconds in the background and once more when the application quits. Changes to DataBundle are
/// made under SharedLockObject.
/// </summary>
public class GameDataManager
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	private string path;
	private Timer timer;

	public object SharedLockObject { get; } = new object();
	public bool IsInited { get; private set; }
	public GameData DataBundle { get; private set; }
	// The live bundle, for reads that change nothing: a purchase shows at once.
	public GameData CachedDataBundle { get { return DataBundle; } }

	/// <summary>
	/// Loads the file, or starts a new game when there is none. A second Init for the same file
	/// keeps the live bundle.
	/// </summary>
	public void Init() {
		lock (SharedLockObject) {
			string file = Path.Combine(Application.persistentDataPath, "gamedata.json");
			if (IsInited && file == path) {
				return;
			}
			path = file;
			if (File.Exists(path)) {
				DataBundle = JsonSerializer.Deserialize<GameData>(File.ReadAllText(path), options);
			} else {
				DataBundle = new GameData();
				DataBundle.Init();
			}
			if (!IsInited) {
				timer = new Timer(state => save(), null, 3000, 3000);
				Application.quitting += save;
			}
			IsInited = true;
		}
	}

	private void save() {
		lock (SharedLockObject) {
			try {
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(DataBundle, options));
				File.Move(path + ".tmp", path, true);
			} catch (IOException e) {
				// A failed write is retried on the next tick.
				Debug.LogWarning("Game data not saved: " + e.Message);
			}
		}
	}
}
