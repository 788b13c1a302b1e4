/*
 * Help page that creates a fresh GameLogic_HelpTop bound to itself on every enable and runs its
 * Init coroutine. Disabling stops that coroutine and clears the scene's IsEventHelpShown flag, so
 * another event help can be shown later.
 */
using UnityEngine;

public class UIBehaviour_HelpTop : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UILabel 		DescText;
		public PlayMakerFSM FSM;
	}
	public UIComponents Components;

	public GameLogic_HelpTop Logic;

	public int DataID { get; set; }

	void Start () 
	{
	}

	void OnEnable()
	{
		Logic = new GameLogic_HelpTop ();
		Logic.UI = this;
		StartCoroutine(Logic.Init ());
	}

	void OnDisable()
	{
		StopAllCoroutines ();
		SceneController.GetInstance ().IsEventHelpShown = false;
	}
		
	public void OnWindowClicked()
	{
		// Turning the button off stops further clicks while the FSM handles onHide.
		gameObject.GetComponent<UIButton>().enabled = false;
		Components.FSM.SendEvent ("onHide");
	}
}
