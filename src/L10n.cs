using UnityEngine;
using Syderex;

/// <summary>
/// Localized texts of the language saved in set_language, from DataTable_Locale.
/// </summary>
public class L10n : Singleton<L10n>
{
	private LocaleDataModel model;

	// Loaded on first use too: the clock's error message can come before the game's Init.
	private LocaleDataModel Model {
		get {
			if (model == null) {
				Init();
			}
			return model;
		}
	}

	public LocaleDataModel.LocaleCodeTraits CurrentLocale { get { return Model.LocaleCode; } }

	/// <summary>
	/// The text of the key, or the key itself when the table has none.
	/// </summary>
	public string this[string key] { get { return Model[key]; } }

	public void Init() {
		model = new LocaleDataModel { Table = Resources.Load<TextAsset>("DataTable_Locale") };
		Reset();
	}

	/// <summary>
	/// Reads set_language again, so the texts that follow are in the newly saved language.
	/// </summary>
	public void Reset() {
		Model.LocaleCode = (LocaleDataModel.LocaleCodeTraits)Storage.Load("set_language", (int)LanguageLevel.Default);
	}

	public string Format(string key, params object[] args) {
		return string.Format(this[key], args);
	}
}
