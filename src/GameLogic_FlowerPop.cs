/*
 * Keeps the instant-harvest popup's cash price current. Once a second, it recomputes the cost for
 * the target pot with the per-10-minute rule the instant harvest uses, writes it to the second
 * button, and closes the popup when the cost drops to zero. In tutorial mode it shows a fixed
 * price of 1 and stops.
 */
using UnityEngine;
using System.Collections;
using Syderex;
using Syderex.SoundManager;
using Syderex.CodeExtensions;

public class GameLogic_FlowerPop
{
	public UIBehaviour_FlowerPop UI = null;
	public bool Stop { get; set; }
	
	public IEnumerator Update(object args = null) {
		while (!Stop) {
			yield return new WaitForEndOfFrame();
			SceneController scene_controller = SceneController.GetInstance();
			
			if (scene_controller.IsTutorialMode) {
				string t_text = Singleton<L10n>.Instance.Format("lbl_flower_pop_item2_button", 1.FromNumber());
				UI.SetButton2Text(t_text);
				break;
			}
			
			lock (Singleton<GameDataManager>.Instance.SharedLockObject)
			{
				GameDataManager data_manager = Singleton<GameDataManager>.Instance;
				
				if (!data_manager.IsInited || !scene_controller.ClockSynced) {
					// continue skips the 1-second wait, so an unready state is retried at the next
					// frame end.
					continue;
				}
				
				if (UI.TargetFlower == null) {
					continue;
				}

				GameData data = data_manager.DataBundle;
				SceneController.LocalDatabases ldb = scene_controller.LocalDB;
				
				int index = UI.TargetFlower.Index; 
				double now = scene_controller.GameClock.TimeStamp;
				
				double remains = data.PotStatus[index] - now;
				int number_of_dose = System.Math.Max(0, (int)System.Math.Ceiling((remains / 60) / 10));
				int cost = ldb.Preference.GrowthPromoterCost * number_of_dose;
				
				string t_text = Singleton<L10n>.Instance.Format("lbl_flower_pop_item2_button", cost.FromNumber());
				UI.SetButton2Text(t_text);	
				
				// A zero cost means the pot is already ripe, so there is nothing left to buy.
				if (cost == 0) {
					UI.OnCloseButtonClicked();
				}
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
}
