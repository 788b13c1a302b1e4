/*
 * Help popup that hides the DirectTap icon while it is enabled on an Android device (not the
 * editor) and shows it again when disabled. The close button and the Android back key both destroy
 * the popup's own game object.
 */
using UnityEngine;
using Syderex;
using Syderex.Misc;
using DirectTapPluginAndroid;

public class UIBehaviour_Help : MonoBehaviour
{
	void Start () 
	{
		// バックキー押下時のイベントハンドラを登録しておく
		AndroidBackKeyAction androidBackKeyAction = gameObject.AddComponent<AndroidBackKeyAction> ();
		androidBackKeyAction.OnBackKeyPressed += delegate (object args) {
			OnCloseButtonClicked ();
		};
	}
	
	void OnEnable()
	{
		// DirectTap
		if (DeviceOS.IsAndroid && !DeviceOS.IsEditor) {
			Icon.MakeVisible (false);
		}
	}

	void OnDisable()
	{
		// DirectTap
		if (DeviceOS.IsAndroid && !DeviceOS.IsEditor) {
			Icon.MakeVisible (true);
		}
	}

	/// <summary>
	/// ウィンドウ閉じるボタンを押したとき
	/// </summary>
	public void OnCloseButtonClicked()
	{
		Destroy (gameObject);
	}

	void Update () 
	{
	}
}
