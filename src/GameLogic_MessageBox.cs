/*
 * Fills the message box from its data entry with localized text; a non-empty CustomMessage
 * replaces the entry's description as the lookup key, while the button texts and the type still
 * come from the entry.
 */
using UnityEngine;
using System.Collections;
using Syderex;
using Syderex.SoundManager;


public class GameLogic_MessageBox
{
	public UIBehaviour_MessageBox UI = null;
	
	public IEnumerator Init(object args = null) {
		yield return new WaitForEndOfFrame();
		L10n locale = Singleton<L10n>.Instance;

		if (string.IsNullOrEmpty(UI.CustomMessage)) {
			UI.SetMessageBoxData(locale[UI.Data.DescText], locale[UI.Data.Btn1Text], locale[UI.Data.Btn2Text], UI.Data.Type);
		} else {
			UI.SetMessageBoxData(locale[UI.CustomMessage], locale[UI.Data.Btn1Text], locale[UI.Data.Btn2Text], UI.Data.Type);
		}
	}
}
