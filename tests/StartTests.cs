/*
 * Boots the game through the GameTest host and checks how it starts and how its shared services
 * behave. Settings the game reads on start are written with Syderex.Storage only after
 * Application.persistentDataPath points at DataPath, and before Boot or StartGame runs. Most
 * checks read cloned UI objects by path, the Scene controller, Data values and the text the game
 * writes to Output. One test makes the time server unreachable by pointing it at a closed local
 * port. Other tests move the game clock ahead and then pause and resume, start twice on different
 * data paths, or restart with kept settings to see what survives.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Player;
using UnityEngine;
using Xunit;

// Title, language, game start, clock, message boxes, fades, back key, wallet, saved progress, tutorial.
public class StartTests : GameTest
{
	/// <summary>
	/// Reads the UIPanel alpha at the path: 0 is fully transparent and 1 fully opaque, so fade
	/// state can be checked.
	/// </summary>
	static float Alpha(string path) { return Find(path).GetComponent<UIPanel>().alpha; }

	/// <summary>
	/// Wall-clock time in seconds, with a millisecond fraction, to compare with
	/// GameClock.TimeStamp.
	/// </summary>
	static double Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0; }

	// A start that keeps the saved settings, as a second run of the program.
	static void Restart() {
		Game.Boot(null, null, 7);
		EnterGame();
	}

	[Fact]
	public void Title_FadesIn_ShowsMasterBackground_TapLoadsGame() {
		Application.persistentDataPath = DataPath;
		// Saved before Boot, so the title screen reads the unlock when it loads and shows the
		// mastercollection background.
		Syderex.Storage.Save("set_master_illust_unlocked", true);
		Boot();
		Game.Wait(1);
		Assert.Equal(0f, Alpha("Title/SwitchScene"));
		Assert.Equal("mastercollection", Sprite("Title/Background"));
		Tap("Title/Background");
		Game.Wait(1);
		Assert.Null(Find("Title"));
		Assert.NotNull(Scene);
	}

	[Theory]
	[InlineData("Korean", LanguageLevel.KO)]
	[InlineData("English", LanguageLevel.EN)]
	[InlineData("Japanese", LanguageLevel.JA)]
	public void Language_ChoiceIsSaved_WindowCloses(string button, LanguageLevel language) {
		// Language 0 means no language is saved, which makes the Language window appear.
		Boot(language: 0);
		Game.Step();
		Tap("Language/" + button);
		Game.Step();
		Assert.Null(Find("Language"));
		Assert.Equal((int)language, Syderex.Storage.Load("set_language", 0));
	}

	[Fact]
	public void GameStart_SyncsClock_BuildsParts_PlaysMusicWithSavedSound() {
		Application.persistentDataPath = DataPath;
		Syderex.Storage.Save("set_sound", false);
		StartGame();
		Assert.True(Scene.ClockSynced);
		foreach (string ui in new[] { "Main(Clone)", "Garden(Clone)", "SwitchScene(Clone)", "CharacterEffect(Clone)", "CharacterPlaceHolder_0(Clone)" })
			Assert.NotNull(Find(ui));
		Assert.NotNull(PaymentManager.GetInstance());
		Assert.False(Scene.IsTutorialMode);
		Assert.Null(Find("Loading(Clone)"));
		Assert.Contains("[sound] bgm_garden, looping (volume 0)", Output.ToString());
	}

	[Fact]
	public void ClockFailure_ShowsMessage11_WhoseButtonQuits() {
		// Binding port 0 makes the system pick a free loopback port; stopping the listener leaves
		// nothing on it, so the time request fails.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Boot(timeServer: string.Format("http://127.0.0.1:{0}/", port));
		Game.Wait(1);
		Tap("Title/Background");
		Assert.True(Game.WaitUntil(() => Find("MessageBox(Clone)") != null));
		Assert.Equal("Can't reach the time server. The game will close.", Text("MessageBox(Clone)/Desc"));
		Assert.Equal("Quit", Text("MessageBox(Clone)/Single/Button1"));
		// On clock failure the scene stays uninitialized and the loading screen is removed,
		// leaving only the message box.
		Assert.False(Scene.IsInited);
		Assert.Null(Find("Loading(Clone)"));
		Tap("MessageBox(Clone)/Single/Button1");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void Resume_SyncsClockAgain() {
		StartGame();
		// The wait leaves the game clock more than 100 s ahead of real time; a pause and resume
		// must bring it within 5 s, which proves the clock is synced again.
		Game.Wait(120, 1);
		Assert.True(Scene.GameClock.TimeStamp - Now() > 100);
		Host.Pause(true);
		Host.Pause(false);
		Assert.True(Game.WaitUntil(() => Math.Abs(Scene.GameClock.TimeStamp - Now()) < 5));
	}

	[Fact]
	public void MessageBox_LocalizedButtons_HandlerOfEachButton_ThenCloses() {
		StartGame();
		string clicked = null;
		Scene.ShowMsgbox(5, a => clicked = "yes", a => clicked = "no");
		Game.Step();
		Assert.Equal("Use a growth supplement for coins?", Text("MessageBox(Clone)/Desc"));
		Assert.Equal("Yes", Text("MessageBox(Clone)/Double/Button1"));
		Assert.Equal("No", Text("MessageBox(Clone)/Double/Button2"));
		Assert.Null(Find("MessageBox(Clone)/Single"));
		Tap("MessageBox(Clone)/Double/Button2");
		Game.Step();
		Assert.Equal("no", clicked);
		Assert.Null(Find("MessageBox(Clone)"));
		Scene.ShowMsgbox(12, a => clicked = "ok", null, "msg_no_star");
		Game.Step();
		Assert.Equal("Not enough stars.", Text("MessageBox(Clone)/Desc"));
		Assert.Equal("OK", Text("MessageBox(Clone)/Single/Button1"));
		Assert.Null(Find("MessageBox(Clone)/Double"));
		Tap("MessageBox(Clone)/Single/Button1");
		Game.Step();
		Assert.Equal("ok", clicked);
		Assert.Null(Find("MessageBox(Clone)"));
	}

	// Rule: a text in the saved language (Korean when none is saved), the key itself when the table has none.
	[Theory]
	[InlineData(LanguageLevel.JA, "msg_no_coin", "コインが足りません。")]
	[InlineData(LanguageLevel.Default, "btn_ok", "확인")]
	[InlineData(LanguageLevel.EN, "msg_not_in_table", "msg_not_in_table")]
	public void Locale_TextOfSavedLanguage_OrTheKey(LanguageLevel language, string key, string text) {
		StartGame((int)language);
		Scene.ShowMsgbox(12, key);
		Game.Step();
		Assert.Equal(text, Text("MessageBox(Clone)/Desc"));
	}

	[Fact]
	public void SceneFade_AndLoadingScreen() {
		StartGame();
		Assert.Equal(0f, Alpha("SwitchScene(Clone)"));
		Assert.Null(Find("Loading(Clone)"));
		bool faded = false;
		// The fade is still running at 0.2 s and ends by 0.5 s, calling the callback and leaving
		// alpha 1; FadeIn brings alpha back to 0 within 0.5 s.
		Scene.SwitchScene.FadeOut(() => faded = true);
		Game.Wait(0.2f);
		Assert.True(Scene.SwitchScene.IsFading);
		Assert.False(faded);
		Game.Wait(0.3f);
		Assert.True(faded);
		Assert.Equal(1f, Alpha("SwitchScene(Clone)"));
		Scene.SwitchScene.FadeIn();
		Game.Wait(0.5f);
		Assert.Equal(0f, Alpha("SwitchScene(Clone)"));
		// Setting the flag creates the loading screen at full alpha, and clearing it removes the
		// object.
		Scene.SetActiveLodingUI = true;
		Assert.Equal(1f, Alpha("Loading(Clone)"));
		Scene.SetActiveLodingUI = false;
		Assert.Null(Find("Loading(Clone)"));
	}

	[Fact]
	public void BackKey_ClosesTheOpenWindow() {
		StartGame();
		// Each row gives the window name first, then the buttons tapped in order to open it; Help
		// is reached through the option window.
		foreach (string[] w in new[] { new[] { "Option(Clone)", "Main(Clone)/Option" }, new[] { "Help(Clone)", "Main(Clone)/Option", "Option(Clone)/Help" },
				new[] { "Shop(Clone)", "Main(Clone)/Shop" }, new[] { "Collection(Clone)", "Main(Clone)/Book" } }) {
			foreach (string button in w.Skip(1)) {
				// One step before each tap lets the window opened by the previous tap build its
				// buttons.
				Game.Step();
				Tap(button);
			}
			Assert.True(Game.WaitUntil(() => Find(w[0]) != null), w[0]);
			Game.Wait(1);
			Host.PressBack();
			Game.Wait(1);
			Assert.Null(Find(w[0]));
			// For the Help row, one back press must also leave no option window, so the garden is
			// back.
			Assert.Null(Find("Option(Clone)"));
			Assert.NotNull(Find("Garden(Clone)"));
		}
	}

	[Fact]
	public void Wallet_ShowsThousandsSeparators() {
		StartGame();
		Data.Coin = 1234567;
		Data.Cash = 1000;
		// Data changes reach the wallet labels on the next step, formatted with commas.
		Game.Step();
		Assert.Equal("1,234,567", Text("Main(Clone)/Coin"));
		Assert.Equal("1,000", Text("Main(Clone)/Cash"));
	}

	[Fact]
	public void Progress_IsBackAfterRestart() {
		StartGame();
		Tap("Garden(Clone)/Flower_00");
		Game.Wait(2);
		Data.Cash = 7;
		Data.PotBundleUnlocked[1] = true;
		Syderex.Storage.Save("set_sound", false);
		int[] harvested = Data.Harvested.ToArray();
		int[] planted = Data.PotPlanted.ToArray();
		double[] status = Data.PotStatus.ToArray();
		Assert.Equal(1, harvested.Sum());
		Application.Quit();
		// A start on another data path finds none of this progress (Cash 0), which shows that
		// progress is stored under the path.
		StartGame(dataPath: Path.Combine(DataPath, "other"));
		Assert.Equal(0, Data.Cash);
		Output.GetStringBuilder().Clear();
		StartGame(dataPath: DataPath);
		Assert.Equal(harvested, Data.Harvested);
		Assert.Equal(planted, Data.PotPlanted);
		Assert.Equal(status, Data.PotStatus);
		Assert.Equal("20", Text("Main(Clone)/Coin"));
		Assert.Equal("7", Text("Main(Clone)/Cash"));
		// Bundle 1 was unlocked before the quit, so its Buy button is gone while Line_2 can still
		// be bought.
		Assert.Null(Find("Garden(Clone)/Line_1/Buy"));
		Assert.NotNull(Find("Garden(Clone)/Line_2/Buy"));
		Assert.Contains("[sound] bgm_garden, looping (volume 0)", Output.ToString());
	}

	[Fact]
	public void Tutorial_StepsWithDummyGarden_EndsSaved_SecondStartSkipsIt() {
		StartGame(tutorialDone: false);
		Data.Coin = 777;
		Game.Step();
		Assert.Equal("Welcome! This is your mandrake garden.", Text("Tutorial(Clone)/Message"));
		Assert.Equal("0", Text("Main(Clone)/Coin"));
		Assert.Equal("50", Text("Garden(Clone)/Line_1/Buy"));
		Assert.NotNull(Find("Garden(Clone)/Flower_05/Time"));
		// Buttons outside the tutorial are blocked, so the option window does not open.
		Tap("Main(Clone)/Option");
		Game.Step();
		Assert.Null(Find("Option(Clone)"));
		// Each tutorial advance taps the given object and waits 0.2 s for the next step to appear.
		Action<string> next = path => { Tap(path); Game.Wait(0.2f); };
		next("Tutorial(Clone)");
		Assert.Equal("Line 1, pot 2", Text("FlowerPop(Clone)/Name"));
		Assert.Equal("Harvest now: 1 stars", Text("FlowerPop(Clone)/Button2"));
		next("Tutorial(Clone)");
		Assert.Equal("1", Text("Main(Clone)/Cash"));
		next("Tutorial(Clone)");
		Assert.Equal("Here is a star. Tap Harvest now.", Text("Tutorial(Clone)/Message"));
		next("TutorialGuide(Clone)");
		Assert.Null(Find("FlowerPop(Clone)"));
		Assert.NotNull(Find("Garden(Clone)/Flower_01/Complete"));
		Assert.NotNull(Find("Garden(Clone)/Line_0/Get"));
		next("TutorialGuide(Clone)");
		Assert.Equal("50", Text("Main(Clone)/Coin"));
		Assert.NotNull(Find("Garden(Clone)/Flower_03/Complete"));
		next("TutorialGuide(Clone)");
		Assert.Equal("0", Text("Main(Clone)/Coin"));
		Assert.NotNull(Find("Garden(Clone)/Line_1/Get"));
		next("TutorialGuide(Clone)");
		next("Tutorial(Clone)");
		Assert.Equal("Now grow your own garden!", Text("Tutorial(Clone)/Message"));
		Assert.True(Scene.IsTutorialMode);
		next("Tutorial(Clone)");
		Assert.Null(Find("Tutorial(Clone)"));
		Assert.False(Scene.IsTutorialMode);
		Assert.True(Syderex.Storage.Load("set_tutorial", false));
		Assert.True(Game.WaitUntil(() => Find("Garden(Clone)/Flower_00/Complete") != null));
		Assert.Equal("777", Text("Main(Clone)/Coin"));
		// Restart keeps the saved set_tutorial flag, so the tutorial is skipped on this second
		// start.
		Restart();
		Assert.Null(Find("Tutorial(Clone)"));
		Assert.False(Scene.IsTutorialMode);
	}
}
