/*
 * Screen fade on a UIPanel. FadeIn and FadeOut stop any running fade, store the optional
 * completion handler and start a coroutine that moves the panel alpha by 0.1 per frame toward 0 or
 * 1. The handler runs once that limit is reached, and IsFading is true while a fade runs.
 */
using System.Collections;
using UnityEngine;

public class UIBehaviour_SwitchScene : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UIPanel Panel;
	}
	public UIComponents Components;

	public float 	FadeInTime;
	public float 	FadeOutTime;
	public bool 	IsFading { get; protected set; }

	// フェード終了後に何かしたいときに使う
	public delegate void OnFadeCompletedHandler();
	public OnFadeCompletedHandler OnFadeCompleted;
	
	void Start () 
	{
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	private IEnumerator fadeIn()
	{
		IsFading = true;

		float degree = 0.1f;
		float alpha = Components.Panel.alpha;
		while (true) {
			Components.Panel.alpha = alpha;
			yield return new WaitForEndOfFrame ();

			// Alpha is applied before the limit check, so the value at or past the limit is shown
			// for one frame before the handler runs.
			if (alpha <= 0.0f) {
				if (OnFadeCompleted != null)
				{
					OnFadeCompleted();
				}
				break;
			}

			alpha -= degree;
		}

		IsFading = false;
		yield return null;
	}

	private IEnumerator fadeOut()
	{
		IsFading = true;

		float degree = 0.1f;
		float alpha = Components.Panel.alpha;
		while (true) {
			Components.Panel.alpha = alpha;
			yield return new WaitForEndOfFrame ();

			if (alpha >= 1.0f) {
				if (OnFadeCompleted != null)
				{
					OnFadeCompleted();
				}
				break;
			}

			alpha += degree;
		}

		IsFading = false;
		yield return null;
	}

	public void FadeIn(OnFadeCompletedHandler handler = null)
	{
		// Stopping first cancels a fade in progress, and that fade's handler then never runs.
		StopAllCoroutines ();
		OnFadeCompleted = handler;
		StartCoroutine (fadeIn ());
	}

	public void FadeOut(OnFadeCompletedHandler handler = null)
	{
		StopAllCoroutines ();
		OnFadeCompleted = handler;
		StartCoroutine (fadeOut ());
	}
}
