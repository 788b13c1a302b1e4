/*
 * Title screen. It caps the frame rate at 60, switches the background when the master illustration
 * is unlocked and fades in. On click it fades out, shows the loading panel and loads scene_02_game
 * asynchronously.
 */
using UnityEngine;
using Syderex;

public class UIBehaviour_Title : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UIBehaviour_SwitchScene SwitchScene;
		public UISprite BackgroundImage;
		public GameObject Loading;
	}
	public UIComponents Components;

	void Awake()
	{
		Application.targetFrameRate = 60;
	}
	
	void Start()
	{
		bool flag = Storage.Load ("set_master_illust_unlocked", false);
		if (flag) {
			Components.BackgroundImage.spriteName = "mastercollection";
		}
		Components.SwitchScene.FadeIn();
	}

	public void OnTitleClicked()
	{
		Components.SwitchScene.FadeOut (delegate() {
			Components.Loading.GetComponent<UIPanel>().alpha = 1.0f;
			Application.LoadLevelAsync("scene_02_game");
		});
	}
}
