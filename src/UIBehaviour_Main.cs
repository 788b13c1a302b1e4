/*
 * Main-screen HUD. Update polls the wallet every frame and rewrites the coin and cash labels only
 * when a value has changed. The book and shop buttons fade out, swap which full-screen UI is shown
 * and fade back in. Every button does nothing in tutorial mode, and the book and shop buttons also
 * ignore clicks when their target UI is already active. The cached scene field is shared by the
 * handlers and updateMyWallet, which fetches it lazily if no button has set it yet.
 */
using UnityEngine;
using Syderex.CodeExtensions;
using Syderex;

public class UIBehaviour_Main : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UILabel CoinText;
		public UILabel CashText;
	}
	public UIComponents Components;

	# region private members
	// 装飾シーンUIにある自分の財布にある銀貨と皇帝コインの情報
	private int coin;
	private int cash;

	private SceneController scene;
	#endregion

	void Start () 
	{
	}

	void Update()
	{
		updateMyWallet ();
	}

	/// <summary>
	/// 図鑑ボタンを押したとき
	/// </summary>
	public void OnBookButtonClicked()
	{
		scene = SceneController.GetInstance ();
		if (scene.IsTutorialMode) {
			return;
		}

		if (SceneController.IsUIActive (scene.UI.Collection)) {
			return;
		}

		// The UI swap runs in the fade-out completion handler, after the panel has reached full
		// alpha.
		scene.SwitchScene.FadeOut (delegate() {
			scene.SetActiveGardenUI = false; // 植栽関連のGUIを非表示
			scene.ShowUI (scene.UI.Collection); // 図鑑UIを表示
			scene.HideUI (scene.UI.Shop); // よろず屋UIを消す
			scene.HideUI (scene.UI.Option); // オプションUIを消す
			SceneController.GetInstance().SwitchScene.FadeIn ();
		});
	}
	
	/// <summary>
	/// よろず屋ボタンを押したとき
	/// </summary>
	public void OnShopButtonClicked()
	{
		scene = SceneController.GetInstance ();
		if (scene.IsTutorialMode) {
			return;
		}
		
		if (SceneController.IsUIActive (scene.UI.Shop)) {
			return;
		}

		scene.SwitchScene.FadeOut (delegate() {
			scene.HideUI (scene.UI.Collection); // 図鑑UIを消す
			scene.ShowUI (scene.UI.Shop); // よろず屋UIを表示
			scene.HideUI (scene.UI.Option); // オプションUIを消す
			scene.HideUI (scene.UI.CollectionDetail); // 図鑑詳細UIを消す
			SceneController.GetInstance().SwitchScene.FadeIn ();
		});
	}

	/// <summary>
	/// オプションボタン(歯車ボタン)を押したとき
	/// </summary>
	public void OnOptionButotnClicked()
	{
		scene = SceneController.GetInstance ();
		if (scene.IsTutorialMode) {
			return;
		}

		// Unlike book and shop, there is no already-active check and no fade; the option UI is
		// shown directly.
		scene.ShowUI (scene.UI.Option);
	}

	/// <summary>
	/// 銀貨と皇帝コインの表示を更新する
	/// </summary>
	private void updateMyWallet()
	{
		if (scene == null) {
			scene = SceneController.GetInstance ();
		}

		int coin = Singleton<GameDataManager>.Instance.DataBundle.Coin;
		int cash = Singleton<GameDataManager>.Instance.DataBundle.Cash;

		// チュートリアル中はダミーデータの値(なければ0)を表示しておく
		if (scene.IsTutorialMode) {
			coin = cash = 0;

			if (TutorialManager.GetInstance () != null) {
				GameData data = TutorialManager.GetInstance ().DummyData;
				if (data != null) {
					coin = data.Coin;
					cash = data.Cash;
				}
			}
		}

		// 銀貨
		if (coin != this.coin) {
			this.coin = coin;
			Components.CoinText.text = coin.FromNumber ();
		}

		// 帝皇コイン
		if (cash != this.cash) {
			this.cash = cash;
			Components.CashText.text = cash.FromNumber ();
		}
	}
}
