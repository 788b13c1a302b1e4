using UnityEngine;
using Syderex;

/// <summary>
/// One tutorial step: the message of TutorialData[DataID] with its dummy garden state, and the
/// guide to tap when the step uses one. The step ends on a tap of the guide, or of the message
/// when there is no guide.
/// </summary>
public class UIBehaviour_Tutorial : MonoBehaviour
{
	[System.Serializable]
	public class UIComponents
	{
		public UILabel MessageText;
		public UISprite IconImage;
	}
	public UIComponents Components;

	private bool useGuide;

	public int DataID { get; set; }
	public UIBehaviour_TutorialGuide GuideUI { get; set; }

	void Start() {
		// Read in Start: DataID is set after Instantiate. The row is read at once, before any
		// other lookup moves the shared model.
		SceneController scene = SceneController.GetInstance();
		TutorialDataModel data = scene.LocalDB.TutorialData[DataID];
		Components.MessageText.text = Singleton<L10n>.Instance[data.Text];
		Components.IconImage.spriteName = data.Icon;
		transform.position = new Vector3(data.MsgPosX, data.MsgPosY);
		useGuide = data.UseGuide;
		if (useGuide) {
			GuideUI.transform.position = new Vector3(data.GuidePosX, data.GuidePosY);
			GuideUI.gameObject.SetActive(true);
		}
		if (data.UIState > 0) {
			TutorialManager.GetInstance().SetDummyUI(data.UIState);
		}
	}

	public void OnMessageClicked() {
		if (!useGuide) {
			EndStep();
		}
	}

	/// <summary>
	/// Closes both windows and queues the next step; after the last one the real garden takes over.
	/// </summary>
	public void EndStep() {
		SceneController scene = SceneController.GetInstance();
		Destroy(GuideUI.gameObject);
		Destroy(gameObject);
		scene.IsTutorialShown = false;

		if (DataID < scene.LocalDB.TutorialData.DataCount) {
			scene.ShowTutorial(DataID + 1);
		} else {
			Storage.Save("set_tutorial", true);
			scene.IsTutorialMode = false;
		}
	}
}
