/*
 * Language picker. Each button saves its LanguageLevel under the "set_language" storage key, then
 * closeWindow runs the optional OnCloseEvent callback and destroys the picker.
 */
using UnityEngine;
using Syderex;

public class UIBehaviour_Language : MonoBehaviour 
{
	// 言語オプションを変更後、ウィンドウが閉じられたとき
	public delegate void OnCloseEventHandler();
	public OnCloseEventHandler OnCloseEvent;

	void Start () 
	{
	}

	/// <summary>
	/// 韓国語を選択したとき
	/// </summary>
	public void OnClickKoreanButton()
	{
		Storage.Save ("set_language", (int)LanguageLevel.KO);
		closeWindow ();
	}

	/// <summary>
	/// 英語を選択したとき
	/// </summary>
	public void OnClickEnglishButton()
	{
		Storage.Save ("set_language", (int)LanguageLevel.EN);
		closeWindow ();
	}

	/// <summary>
	/// 日本語を選択したとき
	/// </summary>
	public void OnClickJapaneseButton()
	{
		Storage.Save ("set_language", (int)LanguageLevel.JA);
		closeWindow ();
	}

	private void closeWindow()
	{
		// Runs before Destroy, so a subscriber already sees the newly saved language.
		if (OnCloseEvent != null) {
			OnCloseEvent ();
		}

		Destroy (gameObject);
	}
}
