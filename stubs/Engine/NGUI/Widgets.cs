// Stand-in for NGUI's widgets: UILabel, UISprite, UIAtlas, UIPanel and UISlider hold the state that NGUI would draw.
using System;
using UnityEngine;

public class UIAtlas : UnityEngine.Object
{
	public UIAtlas(string name) { this.name = name; }
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public UIAtlas atlas;
	public Color color = Color.white;
	/// <summary>Set by MakePixelPerfect: the sprite is shown at its pixel size.</summary>
	public bool pixelPerfect;

	public void MakePixelPerfect() { pixelPerfect = true; }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UISlider : MonoBehaviour
{
	public int numberOfSteps;
	[SerializeField] float mValue = 1f;

	/// <summary>Kept within 0..1; with more than one step it reads snapped to the nearest step, as NGUI does.</summary>
	public float value {
		get { return numberOfSteps > 1 ? (float)Math.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
