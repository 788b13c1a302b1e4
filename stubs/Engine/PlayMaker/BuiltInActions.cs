// Stand-in for the few PlayMaker built-in actions that the Player's state machines use: Wait, SetBoolValue, DestroySelf.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>Finishes, and sends finishEvent, once time seconds of game time have passed in the state.</summary>
	[Serializable]
	public class Wait : FsmStateAction
	{
		[RequiredField]
		public FsmFloat time;
		public FsmEvent finishEvent;
		float startTime;

		public override void Reset() {
			time = 1f;
			finishEvent = null;
		}

		public override void OnEnter() {
			startTime = Time.time;
			OnUpdate();
		}

		public override void OnUpdate() {
			if (Time.time - startTime < time.Value)
				return;
			Finish();
			if (finishEvent != null)
				Fsm.Event(finishEvent);
		}
	}

	[Serializable]
	public class SetBoolValue : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmBool boolVariable;
		[RequiredField]
		public FsmBool boolValue;

		public override void OnEnter() {
			boolVariable.Value = boolValue.Value;
			Finish();
		}
	}

	/// <summary>Destroys the FSM's owner (at the end of the frame).</summary>
	[Serializable]
	public class DestroySelf : FsmStateAction
	{
		public override void OnEnter() {
			UnityEngine.Object.Destroy(Fsm.GameObject);
			Finish();
		}
	}
}
