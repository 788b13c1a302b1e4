/*
 * Event help pop-up whose content is filled by a GameLogic_EventHelp created on each enable.
 * Disabling it clears the scene's IsEventHelpShown flag, which lets the collection screen show
 * help again.
 */
using UnityEngine;

public class UIBehaviour_EventHelp : MonoBehaviour
{
	/* FIELDS */
	public UIComponents Components;
	public GameLogic_EventHelp Logic;
	
	/* ACCESSORS */
	public int DataID { get; set; }
	
	/* METHODS */
	
	/* ROUTINES */
	void Start() {
	}
	
	void OnEnable() {
		Logic = new GameLogic_EventHelp();
		Logic.UI = this;
		StartCoroutine(Logic.Init());
	}
	
	void OnDisable () {
		StopAllCoroutines();
		SceneController.GetInstance().IsEventHelpShown = false;
	}
	
	public void OnWindowClicked() {
		GetComponent<UIButton>().enabled = false;
		Components.FSM.SendEvent("onHide");
	}
	
	/* STRUCTURES */
	[System.Serializable]
	public class UIComponents
	{
		public UISprite IconImage;
		public UILabel DescText;
		public PlayMakerFSM FSM;
	}
}
