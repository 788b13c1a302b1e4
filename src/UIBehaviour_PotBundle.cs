/*
 * Buttons for one pot bundle. Each enable creates a GameLogic_PotBundle and runs its Init
 * coroutine. Outside tutorial mode, the harvest and buy buttons forward to the logic's
 * DoHarvestAll and DoBuyPot. SetPotBundleInfo shows or hides both buttons and prints the cost.
 */
using UnityEngine;
using Syderex;
using Syderex.CodeExtensions;

public class UIBehaviour_PotBundle : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public GameObject GetButton;
		public GameObject BuyButton;
		public UILabel BuyText;
	}
	public UIComponents Components;
	public GameLogic_PotBundle Logic;

	public int Index; // PotBundleのインデックス。0のときは何もペアレントしていない状態、1の時は最初のpot_wと繋がっている状態、2の時は最初のpot_wと2つめのpot_wがつながっている状態、4のときはpot_wが最大数まで繋がってる状態

	void Start () 
	{
	}

	void OnEnable()
	{
		Logic = new GameLogic_PotBundle ();
		Logic.UI = this;
		StartCoroutine (Logic.Init ());
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	/// <summary>
	/// 収穫ボタン
	/// </summary>
	public void OnGetButtonClicked()
	{
		if (SceneController.GetInstance ().IsTutorialMode) {
			return;
		}

		Logic.DoHarvestAll ();
	}

	/// <summary>
	/// 購入ボタン
	/// </summary>
	public void OnBuyButtonClicked()
	{
		if (SceneController.GetInstance ().IsTutorialMode) {
			return;
		}

		Logic.DoBuyPot ();
	}

	/// <summary>
	/// ポットバンドルの内容に合わせて表示を更新する
	/// </summary>
	/// <param name="show_on_sale">Show_on_sale.</param>
	/// <param name="show_on_harvest">Show_on_harvest.</param>
	/// <param name="cost">Cost.</param>
	public void SetPotBundleInfo(bool show_on_sale, bool show_on_harvest, int cost)
	{
		Components.BuyButton.SetActive (show_on_sale);
		Components.GetButton.SetActive (show_on_harvest);
		// The cost text is written even when the buy button is hidden.
		Components.BuyText.text = cost.FromNumber ();
	}
}
