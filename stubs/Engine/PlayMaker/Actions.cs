// Stand-in for PlayMaker's action base classes (FsmStateAction, AnimateFsmAction) and the attributes actions carry.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public abstract class FsmStateAction
	{
		/// <summary>The FSM that runs this action, set when that FSM starts.</summary>
		public Fsm Fsm { get; internal set; }
		public bool Finished { get; internal set; }

		// PlayMaker resets an action when it is added to a state, giving its fields their defaults.
		protected FsmStateAction() { Reset(); }

		public virtual void Reset() {}
		public virtual void OnEnter() {}
		public virtual void OnUpdate() {}
		public virtual void OnExit() {}

		/// <summary>No more OnUpdate in this state entry; the state's FINISHED event fires once all its actions finished.</summary>
		public void Finish() { Finished = true; }

		public void LogWarning(string text) { Debug.LogWarning(GetType().Name + ": " + text); }
	}

	/// <summary>
	/// Evaluates curves over the time since Init and combines each with its from value by its calculation into
	/// resultFloats; at the last key of the longest curve finishAction is set (unless looping).
	/// </summary>
	[Serializable]
	public abstract class AnimateFsmAction : FsmStateAction
	{
		public enum Calculation { None, SetValue, AddToValue, SubtractFromValue, SubtractValueFromCurve, MultiplyValue, DivideValue, DivideCurveByValue }

		[Tooltip("Stretches the curves to last this many seconds; None keeps the curves' own times.")]
		public FsmFloat time;
		public FsmEvent finishEvent;
		protected AnimationCurve[] curves;
		protected Calculation[] calculations;
		protected float[] fromFloats;
		protected float[] resultFloats;
		protected bool isRunning;
		protected bool looping;
		protected bool finishAction;
		float startTime;
		float endTime;

		public override void Reset() {
			time = new FsmFloat { IsNone = true };
			finishEvent = null;
		}

		protected void Init() {
			startTime = Time.time;
			endTime = 0;
			foreach (AnimationCurve curve in curves)
				if (curve != null && curve.length > 0)
					endTime = Mathf.Max(endTime, curve.keys[curve.length - 1].time);
			isRunning = true;
			finishAction = false;
		}

		public override void OnUpdate() {
			if (finishAction)
				return;
			float t = Time.time - startTime;
			if (time != null && !time.IsNone && time.Value > 0)
				t *= endTime / time.Value;
			if (t >= endTime) {
				if (looping && endTime > 0) {
					t %= endTime;
				} else {
					t = endTime;
					finishAction = true;
					isRunning = false;
				}
			}
			for (int i = 0; i < curves.Length; i++)
				resultFloats[i] = curves[i] == null ? fromFloats[i] : Calculate(calculations[i], fromFloats[i], curves[i].Evaluate(t));
		}

		static float Calculate(Calculation calculation, float from, float curve) {
			switch (calculation) {
			case Calculation.SetValue: return curve;
			case Calculation.AddToValue: return from + curve;
			case Calculation.SubtractFromValue: return from - curve;
			case Calculation.SubtractValueFromCurve: return curve - from;
			case Calculation.MultiplyValue: return from * curve;
			case Calculation.DivideValue: return curve != 0 ? from / curve : float.MaxValue;
			case Calculation.DivideCurveByValue: return from != 0 ? curve / from : float.MaxValue;
			default: return from;
			}
		}
	}

	public enum UIHint { Variable, FsmFloat, FsmInt, FsmBool, FsmString, FsmColor }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public readonly string Category;
		public ActionCategoryAttribute(string category) { Category = category; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public readonly string Text;
		public TooltipAttribute(string text) { Text = text; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public readonly Type Type;
		public CheckForComponentAttribute(Type type) { Type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : Attribute
	{
		public readonly UIHint Hint;
		public UIHintAttribute(UIHint hint) { Hint = hint; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ActionSectionAttribute : Attribute
	{
		public readonly string Section;
		public ActionSectionAttribute(string section) { Section = section; }
	}
}
