// Stand-in for PlayMaker's variables: named values that actions read and write, set from plain values in code.
using System;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public abstract class NamedVariable
	{
		public string Name;
		/// <summary>No variable chosen: the actions that test it leave their target as it is.</summary>
		public bool IsNone;
	}

	[Serializable]
	public class FsmBool : NamedVariable
	{
		public bool Value;

		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
	}

	[Serializable]
	public class FsmFloat : NamedVariable
	{
		public float Value;

		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
	}

	[Serializable]
	public class FsmInt : NamedVariable
	{
		public int Value;

		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	[Serializable]
	public class FsmString : NamedVariable
	{
		public string Value;

		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
	}

	[Serializable]
	public class FsmColor : NamedVariable
	{
		public Color Value;

		public static implicit operator FsmColor(Color value) { return new FsmColor { Value = value }; }
	}

	[Serializable]
	public class FsmVector3 : NamedVariable
	{
		public Vector3 Value;

		public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
	}

	[Serializable]
	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;

		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
	}

	/// <summary>The object an action works on: the FSM's owner unless GameObject is set.</summary>
	[Serializable]
	public class FsmOwnerDefault
	{
		public FsmGameObject GameObject;

		public static implicit operator FsmOwnerDefault(GameObject value) { return new FsmOwnerDefault { GameObject = value }; }
	}

	[Serializable]
	public class FsmAnimationCurve
	{
		public AnimationCurve curve;

		public static implicit operator FsmAnimationCurve(AnimationCurve value) { return new FsmAnimationCurve { curve = value }; }
	}

	/// <summary>The FSM's named variables; actions given the same object share the variable.</summary>
	[Serializable]
	public class FsmVariables
	{
		public NamedVariable[] Variables = new NamedVariable[0];

		public void Add(params NamedVariable[] variables) { Variables = Variables.Concat(variables).ToArray(); }

		public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
		public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }

		T Get<T>(string name) where T : NamedVariable { return Variables.OfType<T>().FirstOrDefault(v => v.Name == name); }
	}
}
