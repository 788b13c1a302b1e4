/*
 * Fills the event help popup: after the frame ends it looks up event row UI.DataID, sets the
 * localized description and, if present, the icon sprite, then sends onShow to the popup's state
 * machine.
 */
using UnityEngine;
using System.Collections;
using Syderex;

public class GameLogic_EventHelp {

    public UIBehaviour_EventHelp UI;

    public GameLogic_EventHelp()
    {

    }

    public IEnumerator Init(object args = null)
    {
        yield return new WaitForEndOfFrame();

        L10n locale = Singleton<L10n>.Instance;
        SceneController scene = SceneController.GetInstance();

        EventDataModel event_data = scene.LocalDB.EventData[UI.DataID];
        UI.Components.DescText.text = locale[event_data.Text];
        if ( UI.Components.IconImage != null )
        {
            UI.Components.IconImage.spriteName = event_data.Icon;
        }

        UI.Components.FSM.SendEvent("onShow");

        yield break;

    }

}
