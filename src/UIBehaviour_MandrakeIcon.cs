/*
 * Collection icon for one mandrake. Each enable builds a new GameLogic_MandrakeIcon and runs its
 * Init coroutine, and RefreshSelf reruns it. Clicking an unlocked icon plays a sound, fades out,
 * opens the detail UI with this icon's ID, its rare and secret flags and itself as Parent, then
 * fades in. Clicking a locked icon shows a group-specific event help unless one is already open.
 */
using UnityEngine;

public class UIBehaviour_MandrakeIcon : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UISprite IconImage;
		public UISprite IllustImage;
	}
	public UIComponents Components;
	public GameLogic_MandrakeIcon Logic;

	public int ID; // DataTable_Mandrakesテーブルに定義されているID
	public bool IsUnlocked { get; set; } // マスコレマンドレイクの場合の解禁フラグ
	public int MyGroupNo { get; set; } // このマンドレイクのグループ番号

	public bool IsRare; // マスコレ以外のレアマンドレイクのフラグ
	public bool IsSecret; // マスコレのシークレットマンドレイクのフラグ

	void Start () 
	{
	}

	void OnEnable()
	{
		Logic = new GameLogic_MandrakeIcon ();
		Logic.UI = this;
		StartCoroutine (Logic.Init ());
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	/// <summary>
	/// マンドレイクアイコンを押したとき
	/// </summary>
	public void OnIconClicked()
	{
		SceneController scene = SceneController.GetInstance ();

		if (IsUnlocked) {
			// 通常のマンドレイクアイコンを押したとき
			Syderex.SoundManager.SoundManager.Instance.PlaySfxWith (scene.Sfxs.SwitchScene2, -1);

			// 詳細画面へ
			scene.SwitchScene.FadeOut (delegate() {
				UIBehaviour_CollectionDetail behavior = scene.ShowUI (scene.UI.CollectionDetail).GetComponent<UIBehaviour_CollectionDetail>();
				behavior.ID = ID;
				behavior.IsRare = IsRare;
				behavior.IsSecret = IsSecret;
				behavior.Parent = this;
				scene.SwitchScene.FadeIn ();
			});
		} else {
			if (!scene.IsEventHelpShown) {
				// The help index is offset by the group number; for example, group 2 opens help 6.
				scene.ShowEventHelp (4 + MyGroupNo, "top_guide"); // マスコレがロックされていた場合はヘルプのヒントを出す
			}
		}
	}

	/// <summary>
	/// マンドレイクアイコンの画像変更
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetSprite(string name)
	{
		Components.IconImage.spriteName = name;
	}

	/// <summary>
	/// 全てのマンドレイクアイコンの状態を更新する
	/// </summary>
	public void Refresh()
	{
		// includeInactive defaults to false, so only active icons under the same parent, this one
		// included, are refreshed.
		UIBehaviour_MandrakeIcon[] list = transform.parent.GetComponentsInChildren<UIBehaviour_MandrakeIcon> ();
		System.Array.ForEach (list, delegate(UIBehaviour_MandrakeIcon elem) {
			elem.RefreshSelf();
		});
	}

	/// <summary>
	/// 自分だけのマンドレイクアイコンの状態を更新する
	/// </summary>
	public void RefreshSelf()
	{
		StartCoroutine (Logic.Init ());
	}
}
