// Stand-in for PlayMaker's FSM component: runs the state machine (Fsm) that it holds.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public Fsm Fsm;

	public FsmVariables FsmVariables { get { return Fsm.Variables; } }

	void OnEnable() { Begin(); }

	void Update() {
		if (Begin())
			Fsm.Update();
	}

	/// <summary>Follows the transition of the active state, or the global one, for this event.</summary>
	public void SendEvent(string eventName) {
		if (Begin())
			Fsm.Event(new FsmEvent(eventName));
	}

	// The FSM enters its start state the first time it is enabled, or on its first use when it is set later.
	bool Begin() {
		if (Fsm == null)
			return false;
		Fsm.Init(this);
		return true;
	}
}
