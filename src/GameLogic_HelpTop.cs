/*
 * Fills the help panel with the localized text of the event entry chosen by UI.DataID, then sends
 * onShow to the panel's state machine.
 */
using UnityEngine;
using System.Collections;
using Syderex.SoundManager;
using Syderex;

public class GameLogic_HelpTop
{
	public UIBehaviour_HelpTop UI = null;
	
	public IEnumerator Init(object args = null) {
		yield return new WaitForEndOfFrame();
		L10n locale = Singleton<L10n>.Instance;
		SceneController scene = SceneController.GetInstance();
		EventDataModel event_data = scene.LocalDB.EventData[UI.DataID];
		UI.Components.DescText.text = locale[event_data.Text];
		UI.Components.FSM.SendEvent("onShow");
	}
}
