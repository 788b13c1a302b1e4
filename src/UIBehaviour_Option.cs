/*
 * Options window. Start records the language saved when the window opened and draws the current
 * sound and language settings. The sound button flips "set_sound" and sets BGM and SFX volume to 0
 * or 1. The language button steps to the next language and resets the localization. Both redraw
 * through loadOptionStatus. On close, a language different from the one at open makes the window
 * show the loading UI and load scene_02_game before destroying itself.
 */
using Syderex;
using Syderex.SoundManager;
using UnityEngine;

public class UIBehaviour_Option : MonoBehaviour
{
	[System.Serializable]
	public class UIComponents
	{
		public UISprite SoundImage;
		public UISprite LanguageImage;
		public UISprite MoreGamesImage;
		public UISprite HelpImage;
		public UILabel SoundText;
		public UILabel LanguageText;
		public UILabel MoreGamesText;
		public UILabel HelpText;
	}
	public UIComponents Components;

	private bool languageChanged;
	private int originalLanguageSetting;

	void Start ()
	{
		// バックキー押下時のイベントハンドラを登録しておく
		AndroidBackKeyAction androidBackKeyAction = gameObject.AddComponent<AndroidBackKeyAction> ();
		androidBackKeyAction.OnBackKeyPressed += delegate (object args) {
			OnCloseButtonClicked ();
		};
		
		languageChanged = false;
		originalLanguageSetting = Storage.Load ("set_language", (int)LanguageLevel.Default);
		
		loadOptionStatus ();
	}

	/// <summary>
	/// オプションの静的情報をロードする
	/// </summary>
	private void loadOptionStatus()
	{
		// 音
		bool sound = Storage.Load ("set_sound", true); // サウンドフラグ
		// Icon 0 marks sound on and icon 1 sound off.
		Components.SoundImage.spriteName = sound ? Const.kOptionSoundIcons [0] : Const.kOptionSoundIcons [1];

		// 言語
		int language = Storage.Load ("set_language", (int)LanguageLevel.Default);
		// The stored language value indexes kOptionLanguageIcons directly, so each stored
		// LanguageLevel value needs an entry there.
		Components.LanguageImage.spriteName = Const.kOptionLanguageIcons [language];

		// 翻訳
		L10n l10n = Singleton<L10n>.Instance;
		Components.SoundText.text = l10n ["option_sound"];
		Components.LanguageText.text = l10n ["option_language"];
		Components.MoreGamesText.text = l10n ["option_moregames"];
		Components.HelpText.text = l10n ["option_help"];
	}

	/// <summary>
	/// ウィンドウ閉じるボタンを押したとき
	/// </summary>
	public void OnCloseButtonClicked()
	{
		if (languageChanged) {
			SceneController.GetInstance ().SetActiveLodingUI = true;
			Application.LoadLevelAsync ("scene_02_game");
		}

		Destroy (gameObject);
	}

	public void OnSoundOptionClicked()
	{
		bool sound = Storage.Load ("set_sound", true);
		Storage.Save ("set_sound", !sound);

		// sound holds the value before the toggle: true sets the volume to 0, false sets it to 1.
		float volumn = sound ? 0 : 1;
		SoundManager.Instance.SetBgmVolumn (volumn);
		SoundManager.Instance.SetSfxVolumn (volumn);
		
		loadOptionStatus ();
	}

	public void OnLanguageOptionClicked()
	{
		int language = Storage.Load ("set_language", (int)LanguageLevel.Default);

		language++;
		// Cycles KO, JA, EN, KO and skips Default; a stored Default becomes KO on the first click.
		if (language > (int)LanguageLevel.EN) {
			language = (int)LanguageLevel.KO;
		}
		Storage.Save ("set_language", language);

		L10n l10n = Singleton<L10n>.Instance;
		l10n.Reset ();
		
		// Compares with the language at open, not with the previous click, so cycling back to the
		// starting language cancels the reload.
		languageChanged = originalLanguageSetting != language ? true : false;
		
		loadOptionStatus ();
	}

	public void OnMoreGamesClicked()
	{
		// Opens a fixed game list page.
		Application.OpenURL ("http://www.gamestudio.example/gamelist.html");
	}

	public void OnHelpClicked()
	{
		SceneController sceneController = SceneController.GetInstance ();
		DestroyObjectDelegate popup = sceneController.ShowUI (sceneController.UI.Help).GetComponent<DestroyObjectDelegate>();
		popup.Target = popup.gameObject;
	}
}
