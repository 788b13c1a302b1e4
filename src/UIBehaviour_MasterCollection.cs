/*
 * Master collection screen. Enabling it creates a GameLogic_MasterCollection and starts its Init
 * coroutine. SetMandrakeIcon and SetIllrustIcon update the screen from the values passed in, and
 * the illustration button hands off to the logic's ShowOrBuyIllrust coroutine. Closing, by button
 * or Android back key, fades out, destroys the screen, reactivates the main UI and fades back in.
 */
using UnityEngine;
using Syderex;
using Syderex.CodeExtensions;

public class UIBehaviour_MasterCollection : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UILabel IllustCostText;
		public UISprite IllrustIconImage;
		public GameObject[] IllrustCostInfoObject;
		public GameObject[] MandrakeObject;
	}
	public UIComponents Components;
	public GameLogic_MasterCollection Logic;

	public UIAtlas[] IllrustIconImageAtlas;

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
		Logic = new GameLogic_MasterCollection ();
		Logic.UI = this;
		StartCoroutine(Logic.Init ());
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public void OnCloseButtonClicked()
	{
		SceneController scene = SceneController.GetInstance ();

		scene.SwitchScene.FadeOut (delegate() {
			// Unity defers Destroy to the end of the frame, so the rest of this handler still
			// runs.
			Destroy(gameObject);
			scene.SetActiveMainUI = true;
			scene.SwitchScene.FadeIn ();
		});
	}

	/// <summary>
	/// マスコレ情報のイラスト部分を押したとき
	/// </summary>
	public void OnIllrustButtonClicked()
	{
		StartCoroutine (Logic.ShowOrBuyIllrust ());
	}

	/// <summary>
	/// 全てのマンドレイクの状態を解禁に更新する
	/// </summary>
	public void SetMandrakeIcon(bool[] flags)
	{
		// Iterates over flags, so flags may not be longer than MandrakeObject; objects past
		// flags.Length keep their current state.
		for (int i = 0; i < flags.Length; i++) {
			Components.MandrakeObject [i].SetActive (flags [i]);
		}
	}

	/// <summary>
	/// マスコレ情報のイラストの状態を更新する
	/// </summary>
	public void SetIllrustIcon(bool flag, string icon)
	{
		if (flag) {
			// マスコレフリー切符かゲットの鍵を使っていたらオーロラ用のマスコレイラストを、
			// それ以外の場合は通常用を表示する
			Components.IllrustIconImage.atlas = IllrustIconImageAtlas [1];
		} else {
			Components.IllrustIconImage.atlas = IllrustIconImageAtlas [0];
		}
		Components.IllrustIconImage.spriteName = icon;
		System.Array.ForEach (Components.IllrustCostInfoObject, delegate(GameObject elem) {
			elem.SetActive(!flag); // マスコレフリー切符かゲットの鍵を使っていたら情報を非表示に
		});
	}
}
