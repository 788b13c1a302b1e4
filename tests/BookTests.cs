/*
 * Tests the collection book screens: totals and icons, help popups for locked entries, creature
 * detail grades, buying illustrations and the master collection. Each test starts the game, writes
 * harvest counts straight into Data and then opens the book, so the screens draw from those
 * counts. Navigation works by tapping object paths and waiting for cloned windows to appear or
 * disappear. OpenBook and Open wait for a window and then pause half a second. AnswerYes checks
 * the message box text before tapping Yes, and TapAndWaitGone waits for a window to close.
 */
using System.IO;
using Player;
using Xunit;

public class BookTests : GameTest
{
	/// <summary>
	/// Root paths of the cloned windows, which Find matches exactly.
	/// </summary>
	const string BookUI = "Collection(Clone)/", Detail = "CollectionDetail(Clone)/", Illust = "CollectionIllrust(Clone)/", Master = "CollectionMaster(Clone)/";

	static void OpenBook() {
		Tap("Main(Clone)/Book");
		// The label can exist before it is filled, so the wait also requires non-empty text.
		Assert.True(Game.WaitUntil(() => Find(BookUI + "NormalCount") != null && Text(BookUI + "NormalCount") != ""));
		Game.Wait(0.5f);
	}

	static void Open(string path, string window) {
		Tap(path);
		Assert.True(Game.WaitUntil(() => Find(window) != null), window + " did not open");
		Game.Wait(0.5f);
	}

	static void AnswerYes(string message) {
		Assert.True(Game.WaitUntil(() => Find("MessageBox(Clone)/Desc") != null && Text("MessageBox(Clone)/Desc") != ""));
		Assert.Equal(message, Text("MessageBox(Clone)/Desc"));
		// Button1 of the two-button box is the Yes answer.
		Tap("MessageBox(Clone)/Double/Button1");
	}

	static void TapAndWaitGone(string path, string window) {
		Tap(path);
		Assert.True(Game.WaitUntil(() => Find(window) == null), window + " did not close");
	}

	[Fact]
	public void Book() {
		StartGame();
		// Indexes are creature numbers minus one. Creature 1 is harvested normally, creature 2 as
		// a rare and secret creature 1 once, which gives 2/30 normal and 1/8 secret.
		Data.Harvested[0] = 1;
		Data.RareHarvested[1] = 1;
		Data.SecretHarvested[0] = 1;
		OpenBook();
		Assert.Null(Find("Garden(Clone)"));
		Assert.Equal("2/30", Text(BookUI + "NormalCount"));
		Assert.Equal("1/8", Text(BookUI + "SecretCount"));
		Assert.Equal("0/19", Text(BookUI + "MasterCount"));
		// Harvested entries show the creature icon with suffix _n or _r by harvest kind.
		// Unharvested entries show an empty placeholder with no Illust child.
		Assert.Equal("s1_icon_01_n", Sprite(BookUI + "Normal_01"));
		Assert.Equal("UI_icon_illust_locked", Sprite(BookUI + "Normal_01/Illust"));
		Assert.Equal("s1_icon_02_r", Sprite(BookUI + "Rare_02"));
		Assert.Equal("s1_secret_icon_01_n", Sprite(BookUI + "Secret_01"));
		Assert.Equal("UI_icon_empty_normal", Sprite(BookUI + "Normal_02"));
		Assert.Null(Find(BookUI + "Normal_02/Illust"));
		Assert.Equal("UI_icon_empty_secret", Sprite(BookUI + "SecretRare_01"));

		Open(BookUI + "Normal_04", "HelpTop(Clone)");
		Assert.Equal("Open line 2 to meet it.", Text("HelpTop(Clone)/Desc"));
		TapAndWaitGone("HelpTop(Clone)", "HelpTop(Clone)");
		Open(BookUI + "MasterPanel", "HelpTop(Clone)");
		Assert.Equal("Master one creature to open the master collection.", Text("HelpTop(Clone)/Desc"));
		// Without a mastered creature, the master panel shows help only.
		Assert.Null(Find("CollectionMaster(Clone)"));
		TapAndWaitGone("HelpTop(Clone)", "HelpTop(Clone)");

		TapAndWaitGone(BookUI + "Close", "Collection(Clone)");
		Assert.True(Game.WaitUntil(() => Find("Garden(Clone)") != null && Find("Loading(Clone)") == null));
	}

	[Fact]
	public void HelpPopups() {
		StartGame();
		// Pot 0 holds creature 1, harvested once (its second harvest is Senior: event 3), pot 1 a new creature 2 (event 1).
		Data.PotPlanted[0] = 1;
		Data.Harvested[0] = 1;
		Data.PotPlanted[1] = 2;
		Tap("Garden(Clone)/Flower_00");
		Tap("Garden(Clone)/Flower_01");
		// Tapping both pots queues two event popups, which appear one at a time in tap order; the
		// Senior event has paid 5 stars by now.
		Assert.True(Game.WaitUntil(() => Find("EventHelp(Clone)/Desc") != null && Text("EventHelp(Clone)/Desc") != ""));
		Game.Wait(1);
		Assert.Equal("Something strange... it became Senior. 5 stars!", Text("EventHelp(Clone)/Desc"));
		Assert.Equal("UI_event_03", Sprite("EventHelp(Clone)/Icon"));
		Assert.Equal(1f, Find("EventHelp(Clone)").GetComponent<UIPanel>().alpha);
		Assert.Equal(5, Data.Cash);
		Tap("EventHelp(Clone)");
		// While the popup changes over, a second tap is refused, so the next message cannot be
		// skipped by a double tap.
		Assert.False(Game.Tap("EventHelp(Clone)"));
		Assert.True(Game.WaitUntil(() => Find("EventHelp(Clone)/Desc") != null && Text("EventHelp(Clone)/Desc") == "First harvest! It is now in your book."));
		Assert.Equal("UI_event_01", Sprite("EventHelp(Clone)/Icon"));
		TapAndWaitGone("EventHelp(Clone)", "EventHelp(Clone)");
		Game.Wait(1);
		// No further popup appears after the last one closes.
		Assert.Null(Find("EventHelp(Clone)"));
	}

	[Fact]
	public void CreatureDetail() {
		StartGame();
		// Three normal harvests pass rare_count (2), giving Senior, and count 3 − 2 = 1 of
		// master_count 3.
		Data.Harvested[0] = 3;
		OpenBook();
		Open(BookUI + "Normal_01", "CollectionDetail(Clone)");
		Assert.Equal("Meadow No.1 Sprout", Text(Detail + "Name"));
		Assert.Equal("10", Text(Detail + "Value"));
		Assert.Equal("The youngest; loves sunshine.", Text(Detail + "Desc"));
		Assert.Equal("Sora", Text(Detail + "Illustrator"));
		Assert.Equal("s1_normal_01_n", Sprite(Detail + "Character"));
		Assert.Equal("UI_grade_01", Sprite(Detail + "Grade"));
		Assert.Equal("Senior", Text(Detail + "Progress"));
		Assert.Equal("1/3", Text(Detail + "CountBar/Count"));
		Assert.Equal("x 60", Text(Detail + "CostInfo/Cost"));
		Assert.Equal("UI_btn_showillust", Sprite(Detail + "Illust"));
		Assert.Null(Find(Detail + "RareIcon"));
		Tap(Detail + "Character");
		// The voice is picked from two clips, so either number is accepted.
		Assert.Matches(@"\[sound\] voice_0[12] ", Output.ToString());
		TapAndWaitGone(Detail + "Close", "CollectionDetail(Clone)");
		Assert.NotNull(Find("Collection(Clone)"));
	}

	// Normal below rare_count (2), Senior from it, Master from rare_count + master_count (3); normal and rare harvests add up.
	[Theory]
	[InlineData(1, 0, "UI_grade_00", "", "UI_pb_bar_01", "1/2", 0.5f)]
	[InlineData(2, 0, "UI_grade_01", "Senior", "UI_pb_bar_02", "0/3", 0f)]
	[InlineData(4, 1, "UI_grade_02", "Master", "UI_pb_bar_03", "3/3", 1f)]
	public void DetailGrades(int normal, int rare, string grade, string label, string bar, string count, float value) {
		StartGame();
		Data.Harvested[0] = normal;
		Data.RareHarvested[0] = rare;
		OpenBook();
		Open(BookUI + "Normal_01", "CollectionDetail(Clone)");
		Assert.Equal(grade, Sprite(Detail + "Grade"));
		Assert.Equal(label, Text(Detail + "Progress"));
		Assert.Equal(bar, Sprite(Detail + "ProgressBar"));
		Assert.Equal(count, Text(Detail + "CountBar/Count"));
		// Worked cases: with 1 harvest, 1 < 2, so no grade, 1/2 and slider 0.5. With 2, Senior and
		// 0/3. With 4 + 1 = 5 = 2 + 3, Master and 3/3.
		Assert.Equal(value, Find(Detail + "CountBar").GetComponent<UISlider>().value, 3);
	}

	[Fact]
	public void Illustration() {
		StartGame();
		Data.Harvested[0] = 1;
		Data.Coin = 100;
		OpenBook();
		Open(BookUI + "Normal_01", "CollectionDetail(Clone)");
		Tap(Detail + "Illust");
		// The illustration costs 60 coins (the detail shows "x 60"), so the coins go from 100 to
		// 40.
		AnswerYes("Buy this illustration with coins?");
		Assert.True(Game.WaitUntil(() => Find("CollectionIllrust(Clone)") != null));
		Game.Wait(1);
		Assert.Equal(40, Data.Coin);
		// The main HUD is hidden while the illustration is on screen and returns when it closes.
		Assert.Null(Find("Main(Clone)"));
		Assert.Equal("s1_illust_01", Sprite(Illust + "Image"));
		Assert.Equal("illust_0", Find(Illust + "Image").GetComponent<UISprite>().atlas.name);

		UIPanel overlay = Find(Illust + "Overlay").GetComponent<UIPanel>();
		// Each tap on the image toggles the overlay between fully shown and hidden.
		Tap(Illust + "Image");
		Game.Wait(0.5f);
		Assert.Equal(1f, overlay.alpha);
		Tap(Illust + "Image");
		Game.Wait(0.5f);
		Assert.Equal(0f, overlay.alpha);

		// The camera button hides the menu and writes the image into DataPath, which Boot set as
		// persistentDataPath.
		Tap(Illust + "Menu/Camera");
		Assert.Null(Find(Illust + "Menu"));
		Assert.Contains("[screenshot] s1_illust_01.png", Output.ToString());
		Assert.True(File.Exists(Path.Combine(DataPath, "s1_illust_01.png")));
		Assert.True(Game.WaitUntil(() => Find("MessageBox(Clone)/Desc") != null && Text("MessageBox(Clone)/Desc") != ""));
		Assert.Equal("Screenshot saved.", Text("MessageBox(Clone)/Desc"));
		Tap("MessageBox(Clone)/Single/Button1");
		Game.Step();
		TapAndWaitGone(Illust + "Menu/Close", "CollectionIllrust(Clone)");
		Assert.NotNull(Find("Main(Clone)"));
		// Once bought, the book icon and the detail button show unlocked art, and the price is
		// removed.
		Assert.Equal("UI_icon_illust_unlocked", Sprite(BookUI + "Normal_01/Illust"));
		Assert.Equal("icon_s1_illust_01", Sprite(Detail + "Illust"));
		Assert.Null(Find(Detail + "CostInfo"));

		// Bought: shown at once, no message.
		Open(Detail + "Illust", "CollectionIllrust(Clone)");
		Assert.Null(Find("MessageBox(Clone)"));
		Assert.Equal(40, Data.Coin);
	}

	[Fact]
	public void MasterCollection() {
		StartGame();
		// Four normal harvests plus one rare make 5 with a rare, so creature 1 is mastered.
		Data.Harvested[0] = 4;
		Data.RareHarvested[0] = 1;
		Data.Coin = 600;
		OpenBook();
		Assert.Equal("1/19", Text(BookUI + "MasterCount"));
		Open(BookUI + "MasterPanel", "CollectionMaster(Clone)");
		Assert.Null(Find("Main(Clone)"));
		Assert.Equal("icon_master_01", Sprite(Master + "Master_01"));
		Assert.Null(Find(Master + "Master_02"));
		Assert.Equal("x 500", Text(Master + "CostInfo/Cost"));
		Assert.Equal("UI_btn_showillust", Sprite(Master + "Illust"));
		Tap(Master + "Illust");
		AnswerYes("Buy this illustration with coins?");
		Assert.True(Game.WaitUntil(() => Find("CollectionIllrust(Clone)") != null));
		Game.Wait(1);
		// The master illustration costs 500: 600 − 500 = 100.
		Assert.Equal(100, Data.Coin);
		Assert.Equal("mastercollection", Sprite(Illust + "Image"));
		Assert.Equal("icon_s1_illust_masterscollection", Sprite(Master + "Illust"));
		Assert.Null(Find(Master + "CostInfo"));
		TapAndWaitGone(Illust + "Menu/Close", "CollectionIllrust(Clone)");
		TapAndWaitGone(Master + "Close", "CollectionMaster(Clone)");

		// Rebooting on the same save folder shows the bought master illustration as the title
		// background.
		Boot();
		Game.Wait(1);
		Assert.Equal("mastercollection", Sprite("Title/Background"));
	}

	// Mastered: rare_count + master_count (5) harvests with at least one rare. Creature 2 is mastered so the panel opens.
	[Theory]
	[InlineData(false, 4, 1, true)]
	[InlineData(false, 5, 0, false)]
	[InlineData(false, 3, 1, false)]
	[InlineData(true, 4, 1, true)]
	[InlineData(true, 5, 0, false)]
	public void MasterCount(bool secret, int normal, int rare, bool mastered) {
		StartGame();
		Data.Harvested[1] = 4;
		Data.RareHarvested[1] = 1;
		(secret ? Data.SecretHarvested : Data.Harvested)[0] = normal;
		(secret ? Data.RareSecretHarvested : Data.RareHarvested)[0] = rare;
		OpenBook();
		Assert.Equal((mastered ? "2" : "1") + "/19", Text(BookUI + "MasterCount"));
		Open(BookUI + "MasterPanel", "CollectionMaster(Clone)");
		// Secret creature 1's master entry is numbered 16, after the fifteen normal ones.
		string id = secret ? "16" : "01";
		// An entry that is not mastered is absent, so a missing object is compared as null.
		Assert.Equal(mastered ? "icon_master_" + id : null, Find(Master + "Master_" + id) == null ? null : Sprite(Master + "Master_" + id));
		Assert.Equal("icon_master_02", Sprite(Master + "Master_02"));
	}
}
