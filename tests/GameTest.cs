using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Player;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the Player joins it: a time server on 127.0.0.1 started here, a temporary save folder per test,
/// a fixed frame step and a set random seed; what the game prints is kept in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
	public static readonly string TimeAddress = StartTimeServer();
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "garden-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter Output = new StringWriter();
	readonly TextWriter console = Console.Out;

	static string StartTimeServer() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string address = string.Format("http://127.0.0.1:{0}/", port);
		TimeServer.Server.Start(address);
		return address;
	}

	protected GameTest() {
		Console.SetOut(Output);
	}

	public void Dispose() {
		Console.SetOut(console);
		Host.Reset();
		try {
			Directory.Delete(DataPath, true);
		} catch (IOException) {
		}
	}

	protected static SceneController Scene { get { return SceneController.GetInstance(); } }

	protected static GameData Data { get { return Syderex.Singleton<GameDataManager>.Instance.DataBundle; } }

	/// <summary>
	/// The title scene, with the given saved settings (language 0 = none saved yet).
	/// </summary>
	protected void Boot(int language = (int)LanguageLevel.EN, bool tutorialDone = true, string timeServer = null, string dataPath = null) {
		Application.persistentDataPath = dataPath ?? DataPath;
		if (language != 0)
			Syderex.Storage.Save("set_language", language);
		Syderex.Storage.Save("set_tutorial", tutorialDone);
		Game.Boot(dataPath ?? DataPath, timeServer ?? TimeAddress, 7);
	}

	/// <summary>
	/// Title, tap, game scene, clock synced and init done, loading screen gone.
	/// </summary>
	protected void StartGame(int language = (int)LanguageLevel.EN, bool tutorialDone = true, string dataPath = null) {
		Boot(language, tutorialDone, null, dataPath);
		EnterGame();
	}

	/// <summary>
	/// From the title on the screen: tap, game scene, clock synced and init done, loading screen gone.
	/// </summary>
	protected static void EnterGame() {
		Game.Wait(1);
		Tap("Title/Background");
		Assert.True(Game.WaitUntil(() => Scene != null && Scene.IsInited, 300), "the game did not start");
		Game.Wait(2);
	}

	protected static void Tap(string path) {
		Assert.True(Game.Tap(path), "cannot tap " + path);
	}

	protected static GameObject Find(string path) {
		return GameObject.Find(path);
	}

	protected static string Text(string path) {
		return Find(path).GetComponent<UILabel>().text;
	}

	protected static string Sprite(string path) {
		return Find(path).GetComponent<UISprite>().spriteName;
	}

	// Each test blocks its pool thread while it steps frames; with the default minimum (one thread a core) the clock's
	// request waits for the pool to grow (0.5 s a thread) and outlasts StartGame's wait.
	static GameTest() {
		System.Threading.ThreadPool.SetMinThreads(16, 16);
	}
}
