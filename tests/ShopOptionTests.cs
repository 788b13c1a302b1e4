/*
 * Drives the running game through its shop and option windows and checks what they show and what
 * they save. Each test starts the game and opens a window by tapping a button under Main. It then
 * reads labels, sprites, Syderex.Storage settings and the scene object through the GameTest
 * helpers. The shop is checked only once its Item_7 cost label has text, while the option window
 * is read after a single step. The Scene object is kept before a window closes and compared
 * afterwards, so a plain close can be told apart from a reload of the game scene.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

public class ShopOptionTests : GameTest
{
	/// <summary>
	/// Roots of the cloned windows; child paths are appended to them, e.g. ShopUI + "Item_1/Cost"
	/// gives "Shop(Clone)/Item_1/Cost".
	/// </summary>
	const string ShopUI = "Shop(Clone)/", OptionUI = "Option(Clone)/";

	static void OpenShop() {
		Tap("Main(Clone)/Shop");
		// Cost labels get their text after the window appears, so this waits until Item_7's cost
		// exists and is non-empty before any check reads the labels.
		Assert.True(Game.WaitUntil(() => Find(ShopUI + "Item_7/Cost") != null && Text(ShopUI + "Item_7/Cost") != ""));
	}

	static void OpenOption() {
		Tap("Main(Clone)/Option");
		Game.Step();
	}

	[Fact]
	public void Shop() {
		StartGame();
		OpenShop();
		Assert.Null(Find("Garden(Clone)"));
		Assert.Equal("100 coins", Text(ShopUI + "Item_1/Desc"));
		Assert.Equal("KRW 1000", Text(ShopUI + "Item_1/Cost"));
		Assert.Equal("shop_coin_01", Sprite(ShopUI + "Item_1"));
		Assert.Equal("1,500 coins for stars", Text(ShopUI + "Item_7/Desc"));
		Assert.Equal("20 stars", Text(ShopUI + "Item_7/Cost"));
		Assert.Equal("shop_star_03", Sprite(ShopUI + "Item_7"));
		Tap(ShopUI + "Close");
		// Closing counts as done only when the shop is gone, the garden is rebuilt and no loading
		// screen is left.
		Assert.True(Game.WaitUntil(() => Find("Shop(Clone)") == null && Find("Garden(Clone)") != null && Find("Loading(Clone)") == null));
	}

	// The store's answer "n;id=price;..." replaces the coin items' prices; a coin item it leaves out shows nothing.
	[Fact]
	public void StorePricesReplaceCoinPrices() {
		StartGame();
		OpenShop();
		// Calls the success callback directly with a store answer, so no real store query is
		// needed; this answer gives no price for Item_2.
		Find("Shop(Clone)").GetComponent<UIBehaviour_Shop>().Callback_IAPQueryItemSucceeded("3;coin_pack_01=$0.99;coin_pack_03=$4.99;coin_pack_04=$8.99");
		Assert.Equal("$0.99", Text(ShopUI + "Item_1/Cost"));
		Assert.Equal("", Text(ShopUI + "Item_2/Cost"));
		Assert.Equal("$4.99", Text(ShopUI + "Item_3/Cost"));
		Assert.Equal("$8.99", Text(ShopUI + "Item_4/Cost"));
		// Item_5 costs stars, so the store answer leaves its price as it was.
		Assert.Equal("5 stars", Text(ShopUI + "Item_5/Cost"));
	}

	[Fact]
	public void Options() {
		StartGame();
		OpenOption();
		Assert.Equal("Sound", Text(OptionUI + "Sound/Text"));
		Assert.Equal("UI_btn_sound_on", Sprite(OptionUI + "Sound"));
		AudioSource music = Find("SoundManager").GetComponent<AudioSource>();
		Tap(OptionUI + "Sound");
		Assert.Equal("UI_btn_sound_off", Sprite(OptionUI + "Sound"));
		Assert.False(Syderex.Storage.Load("set_sound", true));
		Assert.Equal(0f, music.volume);
		Tap(OptionUI + "Sound");
		Assert.Equal("UI_btn_sound_on", Sprite(OptionUI + "Sound"));
		Assert.True(Syderex.Storage.Load("set_sound", false));
		Assert.Equal(1f, music.volume);

		Tap(OptionUI + "MoreGames");
		Assert.Contains("[open] http://www.gamestudio.example/gamelist.html", Output.ToString());
		Tap(OptionUI + "Help");
		Game.Step();
		Assert.NotNull(Find("Help(Clone)"));
		Tap("Help(Clone)/Close");
		Game.Step();
		Assert.Null(Find("Help(Clone)"));

		SceneController scene = Scene;
		Tap(OptionUI + "Close");
		Game.Wait(1);
		Assert.Null(Find("Option(Clone)"));
		Assert.Same(scene, Scene);
	}

	// Each tap moves the language 3 → 1 → 2 → 3 (EN, KO, JA, EN), the labels follow at once; closing, by button or back key, reloads only when it changed.
	[Fact]
	public void LanguageCycle() {
		StartGame();
		OpenOption();
		foreach (var step in new[] { new { Language = 1, Icon = "UI_btn_lang_koKR", Sound = "소리" },
				new { Language = 2, Icon = "UI_btn_lang_jaJP", Sound = "サウンド" }, new { Language = 3, Icon = "UI_btn_lang_enUS", Sound = "Sound" } }) {
			Tap(OptionUI + "Language");
			// Starting from 3 (English), each tap gives 1, then 2, then 3 again, and the icon and
			// Sound label change without closing the window.
			Assert.Equal(step.Language, Syderex.Storage.Load("set_language", 0));
			Assert.Equal(step.Icon, Sprite(OptionUI + "Language"));
			Assert.Equal(step.Sound, Text(OptionUI + "Sound/Text"));
		}
		SceneController scene = Scene;
		Tap(OptionUI + "Close");
		Game.Wait(2);
		Assert.Same(scene, Scene);
		Assert.Null(Find("Option(Clone)"));

		OpenOption();
		Tap(OptionUI + "Language");
		Tap(OptionUI + "Close");
		// One tap moves the language from 3 to 1, so closing must build a new scene; the wait ends
		// only when that new scene reports IsInited.
		Assert.True(Game.WaitUntil(() => Scene != null && Scene != scene && Scene.IsInited, 120), "the game scene was not reloaded");
		Game.Wait(2);
		OpenOption();
		Assert.Equal("소리", Text(OptionUI + "Sound/Text"));

		// The back key closes like the close button, reload included.
		scene = Scene;
		Tap(OptionUI + "Language");
		Game.Wait(1);
		Host.PressBack();
		Assert.True(Game.WaitUntil(() => Scene != null && Scene != scene && Scene.IsInited, 120), "the back key did not reload the game scene");
	}

	[Fact]
	public void Language() {
		// The saved language is passed to the start as its int value.
		StartGame((int)LanguageLevel.JA);
		OpenOption();
		// Reads the Text label under each of the four buttons, in the order given, and compares
		// them with the Japanese labels.
		Assert.Equal(new[] { "サウンド", "言語", "他のゲーム", "ヘルプ" }, new[] { "Sound", "Language", "MoreGames", "Help" }.Select(b => Text(OptionUI + b + "/Text")));
		Tap(OptionUI + "Close");
		OpenShop();
		Assert.Equal("コイン100枚", Text(ShopUI + "Item_1/Desc"));
		Assert.Equal("星5個", Text(ShopUI + "Item_5/Cost"));
	}
}
