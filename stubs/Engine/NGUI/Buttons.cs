// Stand-in for NGUI's buttons: UIButton with its onClick delegates, EventDelegate and UIImageButton.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A target and the name of its method without arguments, run when the button is tapped.</summary>
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() {}

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the target's public or non-public instance method; false when the target or the method is gone.</summary>
	public bool Execute() {
		if (target == null)
			return false;
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (method == null)
			return false;
		method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		return true;
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	[SerializeField] bool mEnabled = true;

	/// <summary>Whether taps reach the button (its collider follows); the target shows the normal or the disabled sprite.</summary>
	public bool isEnabled {
		get { return mEnabled; }
		set {
			mEnabled = value;
			BoxCollider2D box = GetComponent<BoxCollider2D>();
			if (box != null)
				box.enabled = value;
			if (target != null)
				target.spriteName = value ? normalSprite : disabledSprite;
		}
	}
}
