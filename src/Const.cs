using System.Linq;

/// <summary>
/// Fixed numbers and sprite names of the game.
/// </summary>
public static class Const
{
	public const int kMaxMandrakeCount = 15;
	public const int kMaxSecretMandrakeCount = 4;
	// PotPlanted holds kSecretMandrakeBase + id for a secret creature, above every normal id.
	public const int kSecretMandrakeBase = 100;
	public const int kMaxCharacterEffectCount = 3;
	public static readonly int[] kFlowerCountPerGroup = { 3, 3, 3, 3 };

	// Indexed by UIBehaviour_Flower.FlowerStatus.
	public static readonly string[] kFlowerSprites = { "flower_invisible", "flower_leaf", "flower_ladybug_pollen", "flower_bee", "flower_full" };
	// Minute and hour icons per locale.
	public static readonly string[] kTimeSprites = { "UI_time_min_koKR", "UI_time_hour_koKR" };
	public static readonly string[] kTimeSprites_enUS = { "UI_time_min_enUS", "UI_time_hour_enUS" };
	public static readonly string[] kTimeSprites_jaJP = { "UI_time_min_jaJP", "UI_time_hour_jaJP" };
	// Index 0 is the empty icon, 1..19 the master icons of the creatures.
	public static readonly string[] kMasterIcons = Enumerable.Range(0, 20).Select(i => i == 0 ? "UI_master_empty" : string.Format("icon_master_{0:D2}", i)).ToArray();
	// Illustration badge: [0] not bought, [1] bought.
	public static readonly string[] kIllustIcons = { "UI_icon_illust_locked", "UI_icon_illust_unlocked" };
	public const string kEmptyMandrakeIconNormal = "UI_icon_empty_normal";
	public const string kEmptyMandrakeIconSecret = "UI_icon_empty_secret";
	// Sound on, off.
	public static readonly string[] kOptionSoundIcons = { "UI_btn_sound_on", "UI_btn_sound_off" };
	// Indexed by LanguageLevel; Default shows Korean.
	public static readonly string[] kOptionLanguageIcons = { "UI_btn_lang_koKR", "UI_btn_lang_koKR", "UI_btn_lang_jaJP", "UI_btn_lang_enUS" };
	// Store ids of the coin items of DataTable_Shop.
	public static readonly string[] kIAPSUKStrings = { "coin_pack_01", "coin_pack_02", "coin_pack_03", "coin_pack_04" };

	public enum ShopConsumptionItemType
	{
		COIN = 1,
		CASH = 2
	}
}
