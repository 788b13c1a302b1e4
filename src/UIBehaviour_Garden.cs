/*
 * Root of the garden screen. Each enable waits one second, hides the loading UI and fades the
 * scene in. The Android back key shows the exit screen only on a device, not in the editor, and
 * only when no Option or FlowerPop copy is open. Open copies are found by the "(Clone)" name Unity
 * gives to instantiated objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBehaviour_Garden : MonoBehaviour
{
	/* FIELDS */	
	static AndroidBackKeyAction.OnBackKeyPressedHandler gm;

	/* ACCESSORS */

	/* METHODS */

	/* ROUTINES */
	void Start() {
		AndroidBackKeyAction obj = gameObject.AddComponent<AndroidBackKeyAction>();
		obj.OnBackKeyPressed +=
			(args) => {
				var scene = SceneController.GetInstance();
				var optionClone = GameObject.Find(string.Format("{0}(Clone)", scene.UI.Option.name));
				var flowerPopClone = GameObject.Find(string.Format("{0}(Clone)", scene.UI.FlowerPop.name));
				if (optionClone == null && flowerPopClone == null) {
					if (Syderex.Misc.DeviceOS.IsAndroid && !Syderex.Misc.DeviceOS.IsEditor) {
						new DirectTapPluginAndroid.FinishScreen().SetNoWait(false).Show();
					}
				}
			};
	}
	
	void OnEnable() {
		StartCoroutine(loading());
	}
	
    void OnDisable () {
		StopAllCoroutines();
	}
	
	IEnumerator loading() {
		yield return new WaitForSeconds(1.0F);
		
		var scene = SceneController.GetInstance();
		scene.SetActiveLodingUI = false;
		scene.SwitchScene.FadeIn();
	}
}
