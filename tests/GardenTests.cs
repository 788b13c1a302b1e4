/*
 * Checks pot growth, harvests, the pot popup and payments by setting pot timers in Data and
 * letting the scene redraw. PotStatus holds the ready time on the game clock, and
 * PotStatusOriginal holds the whole growth time, which sets how far along a pot is drawn.
 * StartGarden writes a gamedata.json into DataPath before StartGame, so the game loads that state.
 * PopupYes runs the popup path from pot tap to Yes, one frame per tap.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Player;
using Xunit;

// Growth, harvest, the pot popup, growth supplement, instant harvest, short of money.
public class GardenTests : GameTest
{
	static UIBehaviour_Flower Pot(int index) { return Find(string.Format("Garden(Clone)/Flower_{0:D2}", index)).GetComponent<UIBehaviour_Flower>(); }

	static string PotPath(int index, string child = null) { return string.Format("Garden(Clone)/Flower_{0:D2}", index) + (child == null ? "" : "/" + child); }

	// The pot is ready in that many seconds, of a growth twice as long.
	static void Grow(int pot, double remains) {
		// A negative remains gives a pot that is already ready. The total has a floor of 2 s, so
		// the growth time stays positive; for example, remains 1500 gives a total of 3000, half
		// grown.
		Data.PotStatus[pot] = Scene.GameClock.TimeStamp + remains;
		Data.PotStatusOriginal[pot] = Math.Max(remains, 1) * 2;
	}

	// A saved game changed by edit; growing: no first planting left, so every pot grows.
	void StartGarden(bool growing, Action<GameData> edit = null) {
		GameData data = new GameData();
		data.Init();
		if (growing)
			data.FirstTimePlanted = new bool[data.FirstTimePlanted.Length];
		if (edit != null)
			edit(data);
		Directory.CreateDirectory(DataPath);
		// IncludeFields makes the serializer also write public fields, not only properties.
		File.WriteAllText(Path.Combine(DataPath, "gamedata.json"), JsonSerializer.Serialize(data, new JsonSerializerOptions { IncludeFields = true }));
		StartGame();
	}

	// Taps the pot, then a popup button and the message box's Yes.
	static void PopupYes(int pot, string button) {
		Tap(PotPath(pot));
		Game.Step();
		Tap("FlowerPop(Clone)/" + button);
		Game.Step();
		Tap("MessageBox(Clone)/Double/Button1");
		Game.Wait(0.2f);
	}

	[Fact]
	public void Growth_PlantsOfItsLine_SecretOnceMastered_FirstReadyAtOnce() {
		StartGarden(false, d => d.Harvested = Enumerable.Repeat(5, 15).ToArray());
		for (int i = 0; i < 12; i++) {
			int line = i / 3, id = Data.PotPlanted[i];
			Assert.True(id == Const.kSecretMandrakeBase + line + 1 || (id >= 1 && id <= (line == 3 ? 15 : 3 * line + 3)), "pot " + i + ": " + id);
		}
		Assert.Contains(Data.PotPlanted, id => id > Const.kSecretMandrakeBase);
		for (int i = 0; i < 3; i++) {
			Assert.NotNull(Find(PotPath(i, "Complete")));
			Assert.Null(Find(PotPath(i, "Time")));
		}
	}

	// Rule: the sprite follows the part of the growth done; the timer shows whole hours, else minutes (at least 1).
	[Fact]
	public void Growth_SpriteAndTimerFollowTheRemainingTime() {
		StartGame();
		var cases = new[] {
			new { Pot = 3, Total = 10000, Remains = 9000, Sprite = "flower_invisible", Time = "2", Icon = "UI_time_hour_enUS" },
			new { Pot = 4, Total = 10000, Remains = 6000, Sprite = "flower_leaf", Time = "1", Icon = "UI_time_hour_enUS" },
			new { Pot = 5, Total = 10000, Remains = 3500, Sprite = "flower_ladybug_pollen", Time = "58", Icon = "UI_time_min_enUS" },
			new { Pot = 6, Total = 1000, Remains = 100, Sprite = "flower_bee", Time = "1", Icon = "UI_time_min_enUS" },
			new { Pot = 7, Total = 1000, Remains = 45, Sprite = "flower_bee", Time = "1", Icon = "UI_time_min_enUS" },
			new { Pot = 8, Total = 10000, Remains = 50, Sprite = "flower_full", Time = "1", Icon = "UI_time_min_enUS" },
		};
		// Worked values: pot 3 has 9000 s ≈ 2.5 h left, shown as "2" hours. Pot 5 has 3500 s ≈
		// 58.3 min left, shown as "58" minutes, with 65% grown drawn as ladybug. Pot 7 has 45 s
		// left and is still shown as 1 minute.
		foreach (var c in cases) {
			Data.PotStatus[c.Pot] = Scene.GameClock.TimeStamp + c.Remains;
			Data.PotStatusOriginal[c.Pot] = c.Total;
		}
		Game.Wait(3.1f);
		foreach (var c in cases) {
			Assert.Equal(c.Sprite, Sprite(PotPath(c.Pot, "Flower")));
			Assert.Equal(c.Time, Text(PotPath(c.Pot, "Time")));
			Assert.Equal(c.Icon, Sprite(PotPath(c.Pot, "TimeIcon")));
		}
		// A ready time in the past draws the full sprite and removes the timer.
		Data.PotStatus[3] = Scene.GameClock.TimeStamp - 1;
		Game.Wait(3.1f);
		Assert.Equal("flower_full", Sprite(PotPath(3, "Flower")));
		Assert.Null(Find(PotPath(3, "Time")));
	}

	[Fact]
	public void Harvest_FirstValue_CharacterAndVoice_NewPlanting() {
		StartGame();
		Assert.True(Game.WaitUntil(() => Pot(0).Logic.IsHarvestReady));
		int id = Data.PotPlanted[0];
		Tap(PotPath(0));
		Game.Wait(0.5f);
		Assert.Equal("20", Text("Main(Clone)/Coin"));
		Assert.Equal(1, Data.Harvested[id - 1]);
		Assert.Equal(string.Format("s1_normal_{0:D2}_n", id), Sprite("CharacterEffect(Clone)/Character"));
		// The voice is either this creature's clip or the next one.
		Assert.Matches(string.Format(@"\[sound\] voice_({0:D2}|{1:D2}) ", id, id + 1), Output.ToString());
		Assert.Equal("First harvest! It is now in your book.", Text("EventHelp(Clone)/Desc"));
		Game.Wait(2);
		Assert.NotEqual(-1, Data.PotPlanted[0]);
		Assert.Null(Find(PotPath(0, "Complete")));
		// The new planting shows a timer of 1 or 2.
		Assert.Matches("^[12]$", Text(PotPath(0, "Time")));
	}

	// Rule: first, normal and rare coin values; 5 stars when the harvests reach rare_count (2), 10 at rare_count + master_count (5).
	[Fact]
	public void Harvest_CoinValues_StrangeAndLegendaryStars() {
		StartGame();
		// creature, rare, harvested before (normal, rare), coins, stars
		foreach (int[] c in new[] {
				new[] { 1, 0, 0, 0, 20, 0 }, new[] { 1, 0, 1, 0, 10, 5 }, new[] { 1, 1, 2, 2, 30, 10 }, new[] { 1, 0, 3, 2, 10, 0 },
				new[] { 101, 0, 0, 0, 100, 0 }, new[] { 101, 1, 1, 0, 150, 5 }, new[] { 101, 0, 3, 1, 50, 10 } }) {
			// Ids above the secret base (101 here) use the secret count arrays.
			if (c[0] > Const.kSecretMandrakeBase) {
				Data.SecretHarvested[0] = c[2];
				Data.RareSecretHarvested[0] = c[3];
			} else {
				Data.Harvested[c[0] - 1] = c[2];
				Data.RareHarvested[c[0] - 1] = c[3];
			}
			Data.PotPlanted[0] = c[0];
			Data.PotRarePlanted[0] = c[1] == 1;
			// Grow(0, −1) makes the pot ready at once for each row. For example, in row
			// {1,1,2,2,30,10} the rare harvest pays 30 coins, and it is harvest 5 = 2 + 3, which
			// pays 10 stars.
			Grow(0, -1);
			Assert.True(Game.WaitUntil(() => Pot(0).Logic.IsHarvestReady));
			int coin = Data.Coin, cash = Data.Cash;
			Tap(PotPath(0));
			Game.Wait(1.5f);
			Assert.Equal(new[] { c[4], c[5] }, new[] { Data.Coin - coin, Data.Cash - cash });
		}
	}

	[Fact]
	public void PotPopup_LineAndPot_PriceEachSecond_ClosesWhenReadyAndOnButton() {
		StartGarden(true, d => d.PotBundleUnlocked[1] = true);
		Grow(4, 1500);
		Tap(PotPath(4));
		Game.Step();
		Assert.Equal("Line 2, pot 2", Text("FlowerPop(Clone)/Name"));
		Assert.Equal("Harvest now: 3 stars", Text("FlowerPop(Clone)/Button2"));
		Grow(4, 500);
		Game.Wait(1.1f);
		Assert.Equal("Harvest now: 1 stars", Text("FlowerPop(Clone)/Button2"));
		// Half a second left, so the pot becomes ready during the wait and the popup closes by
		// itself.
		Grow(4, 0.5);
		Game.Wait(1.5f);
		Assert.Null(Find("FlowerPop(Clone)"));
		Tap(PotPath(0));
		Game.Step();
		Assert.Equal("Line 1, pot 1", Text("FlowerPop(Clone)/Name"));
		Tap("FlowerPop(Clone)/Close");
		Game.Step();
		Assert.Null(Find("FlowerPop(Clone)"));
	}

	// Rule: the instant price is one star per started 10 minutes.
	[Fact]
	public void PotPopup_InstantPricePerStarted10Minutes() {
		StartGarden(true);
		Tap(PotPath(0));
		foreach (var c in new[] { Tuple.Create(590, "1"), Tuple.Create(610, "2") }) {
			// About 1 s passes per wait: 589 s gives 1 star, and 609 s starts a second block,
			// giving 2 stars.
			Grow(0, c.Item1);
			Game.Wait(1.1f);
			Assert.Equal("Harvest now: " + c.Item2 + " stars", Text("FlowerPop(Clone)/Button2"));
		}
	}

	[Fact]
	public void GrowthSupplement_PaysCoins_CutsTime_ShowsTonic() {
		StartGarden(true);
		// The supplement costs exactly 30 coins and takes 60 s off the ready time.
		Data.Coin = 30;
		Grow(0, 1500);
		double ready = Data.PotStatus[0];
		Tap(PotPath(0));
		Game.Step();
		Tap("FlowerPop(Clone)/Button1");
		Game.Step();
		Assert.Equal("Use a growth supplement for coins?", Text("MessageBox(Clone)/Desc"));
		Tap("MessageBox(Clone)/Double/Button1");
		Game.Wait(0.2f);
		Assert.Equal("0", Text("Main(Clone)/Coin"));
		Assert.Equal(ready - 60, Data.PotStatus[0], 3);
		Assert.NotNull(Find("TonicEffect(Clone)"));
		Assert.Contains("[sound] sfx_Tonic", Output.ToString());
		Assert.Null(Find("FlowerPop(Clone)"));
	}

	[Fact]
	public void InstantHarvest_PaysStarsPerStarted10Minutes_PotReady_ShowsBoost() {
		StartGarden(true);
		Data.Cash = 2;
		// 610 s means 2 stars, so the 2 stars held go to 0.
		Grow(0, 610);
		PopupYes(0, "Button2");
		Assert.Equal("0", Text("Main(Clone)/Cash"));
		Assert.NotNull(Find(PotPath(0, "Complete")));
		Assert.Null(Find(PotPath(0, "Time")));
		Assert.NotNull(Find("BoostEffect(Clone)"));
		Assert.Contains("[sound] sfx_Boost", Output.ToString());
		Assert.True(Pot(0).Logic.IsHarvestReady);
	}

	[Theory]
	[InlineData("Button1", "Not enough coins.")]
	[InlineData("Button2", "Not enough stars.")]
	public void ShortOfMoney_MessageAndErrorSound_NothingTaken(string button, string message) {
		StartGarden(true);
		// 29 coins is one short of the 30 the supplement costs, and 2 stars are short of the 3
		// needed for 1500 s.
		Data.Coin = 29;
		Data.Cash = 2;
		Grow(0, 1500);
		double ready = Data.PotStatus[0];
		PopupYes(0, button);
		Assert.Equal(message, Text("MessageBox(Clone)/Desc"));
		Assert.Contains("[sound] sfx_Error", Output.ToString());
		Assert.Equal(new[] { 29, 2 }, new[] { Data.Coin, Data.Cash });
		Assert.Equal(ready, Data.PotStatus[0]);
		Assert.Null(Find("TonicEffect(Clone)"));
		Assert.Null(Find("BoostEffect(Clone)"));
	}
}
