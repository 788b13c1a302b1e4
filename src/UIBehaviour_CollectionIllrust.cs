/*
 * Full-screen illustration viewer with a screenshot option. Awake builds a table from sprite names
 * to indexes into ImageAtlas, and Start uses it to show SpriteName from the matching atlas. The
 * camera button hides the menu and captures the screen. After a wait, it copies the file through a
 * Java helper on an Android device, then shows a message box whose callback brings the menu back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBehaviour_CollectionIllrust : MonoBehaviour
{
	/* FIELDS */
	public UIComponents Components;
	public UIAtlas[] ImageAtlas;
	
	public string SpriteName;
	
	Dictionary<string, int> atlasDict;
	
	/* ACCESSORS */
	
	/* METHODS */
	
	/* ROUTINES */
	void Awake() {
		// Atlases 0, 1 and 2 each hold six names, and atlas 3 holds the last two plus
		// mastercollection. ImageAtlas therefore needs at least four entries.
		atlasDict = new Dictionary<string, int>();
		atlasDict.Add("s1_illust_01", 0);
		atlasDict.Add("s1_illust_02", 0);
		atlasDict.Add("s1_illust_03", 0);
		atlasDict.Add("s1_illust_04", 0);
		atlasDict.Add("s1_illust_05", 0);
		atlasDict.Add("s1_illust_06", 0);
		
		atlasDict.Add("s1_illust_07", 1);
		atlasDict.Add("s1_illust_08", 1);
		atlasDict.Add("s1_illust_09", 1);
		atlasDict.Add("s1_illust_10", 1);
		atlasDict.Add("s1_illust_11", 1);
		atlasDict.Add("s1_illust_12", 1);

		atlasDict.Add("s1_illust_13", 2);
		atlasDict.Add("s1_illust_14", 2);
		atlasDict.Add("s1_illust_15", 2);
		atlasDict.Add("s1_illust_16", 2);
		atlasDict.Add("s1_illust_17", 2);
		atlasDict.Add("s1_illust_18", 2);
		
		atlasDict.Add("s1_illust_19", 3);
		atlasDict.Add("s1_illust_20", 3);

		atlasDict.Add("mastercollection", 3);
	}
	
	void Start() {
		AndroidBackKeyAction obj = gameObject.AddComponent<AndroidBackKeyAction>();
		obj.OnBackKeyPressed += 
			(args) => {
				OnClickCloseButton();
			};
			
		// SpriteName must be set after instantiation and before Start, and it must be a key here;
		// otherwise the lookup throws KeyNotFoundException.
		Components.Image.atlas = ImageAtlas[atlasDict[SpriteName]];
		Components.Image.spriteName = SpriteName;
	}
	
	public void OnClickCloseButton() {
		var scene = SceneController.GetInstance();
		
        scene.SwitchScene.FadeOut(
            () => {
                // The main UI comes back before the viewer is destroyed and the scene fades in.
                scene.SetActiveMainUI = true;

                Destroy(gameObject);
                scene.SwitchScene.FadeIn();
            }
        );
	}
	
	public void OnClickCameraButton() {
		Components.MenuObject.SetActive(false);
		// The file name is the current sprite name plus .png, and saving() rebuilds the same name
		// for the copy step.
		string filename = string.Format("{0}.png", Components.Image.spriteName);
		Application.CaptureScreenshot(filename);
		StartCoroutine(saving());
	}
	
	public void OnClickImage() {
		// Sends onHide or onShow depending on the FSM's current isShown flag.
		if (Components.FSM.FsmVariables.GetFsmBool("isShown").Value) {
			Components.FSM.SendEvent("onHide");
		} else {
			Components.FSM.SendEvent("onShow");
		}
	}
	
	IEnumerator saving() {		
		// 버튼 사라지고 나중에 캡쳐 이미지를 가져오는 관계로 1 초 정도는 기다려줘야 함.
		yield return new WaitForSeconds(1.0F);
		
		SceneController.GetInstance().SetActiveLodingUI = true;
		
		// The copy runs only on an Android device, not in the editor. The Java helper receives the
		// current activity, Application.persistentDataPath and the file name.
		if (Syderex.Misc.DeviceOS.IsAndroid && !Syderex.Misc.DeviceOS.IsEditor) {
			string filename = string.Format("{0}.png", Components.Image.spriteName);
			using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject m_obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaObject jo = new AndroidJavaObject("veltalor.util.Screenshot")) {
				jo.Call("CopyFileToCamera", m_obj_Activity, Application.persistentDataPath, filename);				
			}
		}
		
		StartCoroutine(saveCompleted());
		
	}
	
	IEnumerator saveCompleted() {		
		// The loading UI stays up three more seconds before the message box appears.
		yield return new WaitForSeconds(3.0F);
	
		SceneController.GetInstance().SetActiveLodingUI = false;
		
		SceneController.GetInstance().ShowMsgbox(12, 
			(args) => {
				Components.MenuObject.SetActive(true);
			});					
	}
	
	/* STRUCTURES */
	[System.Serializable]
	public class UIComponents
	{
		/* FIELDS */
		public UISprite Image;
		public PlayMakerFSM FSM;
		public GameObject MenuObject;
	}
}
