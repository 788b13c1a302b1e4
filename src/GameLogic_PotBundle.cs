using UnityEngine;
using System.Collections;
using Syderex;
using Syderex.SoundManager;

/// <summary>
/// Drives one line of pots: its buy button while the line is locked, its harvest-all button while
/// one of its pots is ready. During the tutorial the TutorialManager sets the buttons instead.
/// </summary>
public class GameLogic_PotBundle
{
	public UIBehaviour_PotBundle UI = null;

	/// <summary>
	/// Polls the line every second.
	/// </summary>
	public IEnumerator Init(object args = null) {
		while (true) {
			yield return new WaitForEndOfFrame();
			SceneController scene = SceneController.GetInstance();
			GameDataManager data_manager = Singleton<GameDataManager>.Instance;

			if (!scene.IsTutorialMode && data_manager.IsInited) {
				lock (data_manager.SharedLockObject) {
					if (!data_manager.DataBundle.PotBundleUnlocked[UI.Index]) {
						UI.SetPotBundleInfo(true, false, scene.LocalDB.PotData[UI.Index + 1].UnlockCost);
					} else {
						bool any_ready = System.Array.Exists(lineFlowers(), (elem) => elem.Logic.IsHarvestReady);
						UI.SetPotBundleInfo(false, any_ready, 0);
					}
				}
			}
			yield return new WaitForSeconds(1.0f);
		}
	}

	public void DoHarvestAll() {
		System.Array.ForEach(lineFlowers(), (elem) => {
			if (elem.Logic.IsHarvestReady) {
				elem.Logic.DoHarvest();
			}
		});
	}

	/// <summary>
	/// Asks through message box 8, then opens the line once its price is paid in coins.
	/// </summary>
	public void DoBuyPot() {
		SceneController scene = SceneController.GetInstance();
		int index = UI.Index;

		scene.ShowMsgbox(8, (args) => {
			PaymentManager.GetInstance().PayInCoin(scene.LocalDB.PotData[index + 1].UnlockCost, () => {
				Singleton<GameDataManager>.Instance.DataBundle.PotBundleUnlocked[index] = true;
				SoundManager.Instance.PlaySfxWith(scene.Sfxs.Buy);
			});
		}, null);
	}

	// The pots of this line, beside the bundle in the garden.
	private UIBehaviour_Flower[] lineFlowers() {
		return System.Array.FindAll(UI.transform.parent.GetComponentsInChildren<UIBehaviour_Flower>(), (elem) => elem.Group == UI.Index);
	}
}
