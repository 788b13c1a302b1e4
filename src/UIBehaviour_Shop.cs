/*
 * Shop window. Start hides the garden UI and fills seven item rows from ShopData entries 1 to 7.
 * Cash items show a star price right away, while coin items stay blank outside the editor and are
 * registered in costDict by IAP ID. On Android devices it then queries the store for those items;
 * the success callback parses the reply, stores each price in costDict and rewrites the coin rows.
 * Closing fades out, turns on the loading and garden UIs and destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;
using Syderex;
using Syderex.Misc;
using Syderex.CodeExtensions;

public class UIBehaviour_Shop : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UILabel[] Desc;
		public UILabel[] Cost;
		public UISprite[] Icon;
	}
	public UIComponents Components;

	// アイテムコストの一覧表示用。コインのIAPQueryが完了したらテキストの内容はストア価格表示に変更される
	private Dictionary<string, string> costDict;

	void Start () 
	{
		// バックキー押下時のイベントハンドラを登録しておく
		AndroidBackKeyAction androidBackKeyAction = gameObject.AddComponent<AndroidBackKeyAction> ();
		androidBackKeyAction.OnBackKeyPressed += delegate (object args) {
			OnCloseButtonClicked ();
		};

		// アイテムコスト辞書初期化
		costDict = new Dictionary<string, string> ();

		SceneController scene = SceneController.GetInstance ();
		scene.SetActiveGardenUI = false;

		L10n l10n = Singleton<L10n>.Instance;
		// Row i shows ShopData[i + 1], so ShopData needs entries 1 to 7; for example, row 0 uses
		// entry 1.
		for (int i = 0; i < 7; i++) {
			Components.Desc [i].text = l10n[scene.LocalDB.ShopData [i + 1].DescText];
			
			string cost = string.Empty;
			if (scene.LocalDB.ShopData [i + 1].ItemType == (int)Const.ShopConsumptionItemType.COIN) {
				if (DeviceOS.IsEditor) {
					cost = l10n.Format ("money_format", scene.LocalDB.ShopData [i + 1].Cost);
				}
				
				// Dictionary.Add throws on a duplicate key, so two coin items sharing an IAP ID
				// would stop Start here.
				costDict.Add (scene.LocalDB.ShopData [i + 1].IAPID, string.Empty);
			} else if (scene.LocalDB.ShopData [i + 1].ItemType == (int)Const.ShopConsumptionItemType.CASH) {
				cost = l10n.Format ("star_format", scene.LocalDB.ShopData [i + 1].Cost);
			}

			Components.Cost [i].text = cost;
			Components.Icon [i].spriteName = scene.LocalDB.ShopData [i + 1].Icon;
		}

		// IAP用のアイテムIDをストアに問い合わせ(Android)
		if (DeviceOS.IsAndroid && !DeviceOS.IsEditor) {
			// Passes this object's name together with the names of the two callback methods below.
			script_lib_IAP.QueryItems (gameObject.name, 
			                           "Callback_IAPQueryItemSucceeded", 
			                           "Callback_IAPQueryItemFailed", 
			                           Const.kIAPSUKStrings);
		}
	}

	/// <summary>
	/// ウィンドウ閉じるボタンを押したとき
	/// </summary>
	public void OnCloseButtonClicked()
	{
		SceneController scene = SceneController.GetInstance ();

		scene.SwitchScene.FadeOut (delegate() {
			scene.SetActiveLodingUI = true;
			scene.SetActiveGardenUI = true; // 植栽シーンを表示に
			Destroy(gameObject);
		});
	}

	// IAP関連

	/// <summary>
	/// アイテムストアへの問い合わせ成功時
	/// </summary>
	/// <param name="args">Arguments.</param>
	public void Callback_IAPQueryItemSucceeded(string args)
	{
		Debug.Log (string.Format("IAP query item succeeded : [{0}]",args));

		// argsは"n;{itemid}={itemvalue}[;...]"の形になっているので展開する
		string[] results = args.Split (new string[] {";"}, System.StringSplitOptions.RemoveEmptyEntries);
		int result_num = results [0].ToInt ();

		SceneController scene = SceneController.GetInstance ();

		// 銀貨アイテムの値を辞書へ上げる
		for (int i=1; i<=result_num; i++)
		{
			string[] itemvalues = results[i].Split (new string[] {"="}, System.StringSplitOptions.RemoveEmptyEntries);
			costDict [itemvalues [0]] = itemvalues [1];
		}

		// アイテム価格を書き換え
		for (int i = 0; i < 7; i++) {
			if (scene.LocalDB.ShopData[i+1].ItemType == (int)Const.ShopConsumptionItemType.COIN) {
				// Every coin item's IAP ID was added in Start, so the lookup finds it. An ID
				// missing from the reply keeps its empty string.
				Components.Cost [i].text = costDict[scene.LocalDB.ShopData [i + 1].IAPID];
			}
		}
	}

	/// <summary>
	/// アイテムストアへの問い合わせ失敗時
	/// </summary>
	/// <param name="args">Arguments.</param>
	public void Callback_IAPQueryItemFailed(string args)
	{
		Debug.LogError (string.Format("IAP query item failed : {0}", args));
	}
}
