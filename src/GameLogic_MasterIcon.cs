/*
 * Sets one master icon's sprite: it stays kMasterIcons[0] unless the creature for the 1-based
 * UI.ID is mastered, meaning its combined harvests reach MasterCount + RareCount with at least one
 * rare harvest, in which case kMasterIcons[UI.ID] is used.
 */
using UnityEngine;
using System.Collections;
using Syderex;

public class GameLogic_MasterIcon
{
	public UIBehaviour_MasterIcon UI = null;	
    public IEnumerator Init(object args = null) {
		yield return new WaitForEndOfFrame();
		SceneController scene = SceneController.GetInstance();
		string sprite_name = Const.kMasterIcons[0];
		
		lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
			GameDataManager data_manager = Singleton<GameDataManager>.Instance;
			GameData data = data_manager.DataBundle;
			
			MandrakeDataModel normal_db = scene.LocalDB.MandrakeNormalData;
			MandrakeDataModel secret_db = scene.LocalDB.MandrakeSecretData;
			
			int id = UI.ID - 1;
			
			// Ids above kMaxMandrakeCount are secret creatures, indexed after the normal ones.
			if (id >= Const.kMaxMandrakeCount) {
				// For example, UI.ID kMaxMandrakeCount + 1 gives id kMaxMandrakeCount and revised
				// 0, the first secret creature.
				int revised = id - Const.kMaxMandrakeCount;
				if (data.SecretHarvested[revised] + data.RareSecretHarvested[revised] >= (secret_db[revised + 1].MasterCount + secret_db[revised + 1].RareCount) && data.RareSecretHarvested[revised] > 0) {
					sprite_name = Const.kMasterIcons[UI.ID];
				}
			} else {
				if (data.Harvested[id] + data.RareHarvested[id] >= (normal_db[id + 1].MasterCount + normal_db[id + 1].RareCount) && data.RareHarvested[id] > 0) {
					sprite_name = Const.kMasterIcons[UI.ID];
				}
			}
		}
		UI.SetSprite(sprite_name);
	}
}
