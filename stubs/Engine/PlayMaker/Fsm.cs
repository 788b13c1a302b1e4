// Stand-in for PlayMaker's state machine: states holding actions, events moving between states, and FINISHED when every
// action of the active state has finished. Plain [Serializable] data, so Instantiate copies it with its owner.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class Fsm
	{
		public FsmState[] States = new FsmState[0];
		public string StartState;
		public FsmVariables Variables = new FsmVariables();
		public FsmTransition[] GlobalTransitions = new FsmTransition[0];
		PlayMakerFSM owner;
		FsmState active;
		int entries;
		bool finishedSent;

		Fsm() {}

		public Fsm(string startState, params FsmState[] states) {
			StartState = startState;
			States = states;
		}

		public GameObject GameObject { get { return ReferenceEquals(owner, null) ? null : owner.gameObject; } }

		public string ActiveStateName { get { return active == null ? null : active.Name; } }

		/// <summary>Adds a global transition: the event moves to toState from any state.</summary>
		public Fsm On(string eventName, string toState) {
			GlobalTransitions = GlobalTransitions.Append(new FsmTransition(eventName, toState)).ToArray();
			return this;
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault) {
			if (ownerDefault == null)
				return null;
			return ownerDefault.GameObject == null ? GameObject : ownerDefault.GameObject.Value;
		}

		/// <summary>Global transitions first, then those of the active state; an event that none takes is dropped.</summary>
		public void Event(FsmEvent fsmEvent) {
			if (active == null || fsmEvent == null)
				return;
			FsmTransition transition = GlobalTransitions.Concat(active.Transitions).FirstOrDefault(t => t.EventName == fsmEvent.Name);
			if (transition != null)
				Enter(transition.ToState);
		}

		// Binds the actions to this FSM and enters the start state, once. As PlayMaker loads them, an action's variable
		// fields left null get fresh variables (an owner default meaning the owner).
		internal void Init(PlayMakerFSM fsm) {
			if (!ReferenceEquals(owner, null))
				return;
			owner = fsm;
			foreach (FsmState state in States)
				foreach (FsmStateAction action in state.Actions) {
					action.Fsm = this;
					foreach (FieldInfo f in action.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (f.GetValue(action) == null && (f.FieldType.IsSubclassOf(typeof(NamedVariable)) || f.FieldType == typeof(FsmOwnerDefault)))
							f.SetValue(action, Activator.CreateInstance(f.FieldType));
				}
			Enter(StartState);
		}

		// Updates the unfinished actions of the active state, until one of them moves to another state.
		internal void Update() {
			int entry = entries;
			foreach (FsmStateAction action in active.Actions) {
				if (!action.Finished)
					action.OnUpdate();
				if (entries != entry)
					return;
			}
			CheckFinished();
		}

		void Enter(string stateName) {
			FsmState state = States.FirstOrDefault(s => s.Name == stateName);
			if (state == null)
				throw new ArgumentException("No state named " + stateName);
			if (active != null)
				foreach (FsmStateAction action in active.Actions)
					action.OnExit();
			active = state;
			int entry = ++entries;
			finishedSent = false;
			foreach (FsmStateAction action in state.Actions)
				action.Finished = false;
			foreach (FsmStateAction action in state.Actions) {
				action.OnEnter();
				if (entries != entry)
					return;
			}
			CheckFinished();
		}

		void CheckFinished() {
			if (finishedSent || !active.Actions.All(a => a.Finished))
				return;
			finishedSent = true;
			Event(FsmEvent.Finished);
		}
	}

	[Serializable]
	public class FsmState
	{
		public string Name;
		public FsmStateAction[] Actions = new FsmStateAction[0];
		public FsmTransition[] Transitions = new FsmTransition[0];

		FsmState() {}

		public FsmState(string name, params FsmStateAction[] actions) {
			Name = name;
			Actions = actions;
		}

		/// <summary>Adds a transition: the event moves from this state to toState.</summary>
		public FsmState On(string eventName, string toState) {
			Transitions = Transitions.Append(new FsmTransition(eventName, toState)).ToArray();
			return this;
		}
	}

	[Serializable]
	public class FsmTransition
	{
		public string EventName;
		public string ToState;

		FsmTransition() {}

		public FsmTransition(string eventName, string toState) {
			EventName = eventName;
			ToState = toState;
		}
	}

	[Serializable]
	public class FsmEvent
	{
		public static readonly FsmEvent Finished = new FsmEvent("FINISHED");
		public string Name;

		FsmEvent() {}

		public FsmEvent(string name) { Name = name; }
	}
}
