/*
 * Icon for one master entry. Each enable makes a new GameLogic_MasterIcon bound to this component
 * and runs its Init coroutine; SetSprite swaps the shown sprite by name.
 */
using UnityEngine;
using Syderex;

public class UIBehaviour_MasterIcon : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UISprite IconImage;
	}
	public UIComponents Components;
	public GameLogic_MasterIcon Logic;
	public int ID;

	void Start () 
	{
	}

	void OnEnable()
	{
		Logic = new GameLogic_MasterIcon ();
		Logic.UI = this;
		StartCoroutine (Logic.Init ());
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	public void SetSprite(string name)
	{
		Components.IconImage.spriteName = name;
	}
}
