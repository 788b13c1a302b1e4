/*
 * Chooses the sprite for one collection-book icon. The icon's 1-based ID and its secret and rare
 * flags select which harvest counter to read. A count above zero replaces the empty placeholder
 * with the creature's normal or rare icon, marks the icon unlocked and shows an illustration badge
 * whose sprite depends on whether the illustration is unlocked. The group number is taken from the
 * data table whether or not anything was harvested.
 */
using UnityEngine;
using System.Collections;
using Syderex;

public class GameLogic_MandrakeIcon
{
	public UIBehaviour_MandrakeIcon UI = null;	
	
	public IEnumerator Init(object args = null) {
		yield return new WaitForEndOfFrame();
		SceneController scene = SceneController.GetInstance();
		string sprite_name = string.Empty;
		
		lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
			GameDataManager data_manager = Singleton<GameDataManager>.Instance;
			GameData data = data_manager.DataBundle;
			
			MandrakeDataModel normal_db = scene.LocalDB.MandrakeNormalData;
			MandrakeDataModel secret_db = scene.LocalDB.MandrakeSecretData;
			
			// UI.ID is 1-based for the data tables, while the harvest arrays are 0-based.
			int index = UI.ID - 1;
			bool isSecret = UI.IsSecret;
			bool isRare = UI.IsRare;
			
			// Starts locked with the badge hidden; only a harvested entry turns them on.
			UI.IsUnlocked = false;
            UI.Components.IllustImage.gameObject.SetActive(false);
			if (isSecret) {
				sprite_name = Const.kEmptyMandrakeIconSecret;
				if (isRare) {
					if (data.RareSecretHarvested[index] > 0) {
						sprite_name = secret_db[UI.ID].IconRare;
						UI.IsUnlocked = true;
                        // IllustUnlocked holds the normal creatures first and the secret ones
                        // after them; for example, secret ID 2 reads slot kMaxMandrakeCount + 1.
                        if (data.IllustUnlocked[UI.ID + Const.kMaxMandrakeCount - 1])
                        {
                            UI.Components.IllustImage.gameObject.SetActive(true);
                            // Index 1 of kIllustIcons is used when the illustration is unlocked
                            // and index 0 otherwise, in all four branches.
                            UI.Components.IllustImage.spriteName = Const.kIllustIcons[1];
                        }
                        else
                        {
                            UI.Components.IllustImage.gameObject.SetActive(true);
                            UI.Components.IllustImage.spriteName = Const.kIllustIcons[0];
                        }
					}
				} else {
					if (data.SecretHarvested[index] > 0) {
						sprite_name = secret_db[UI.ID].IconNormal;
						UI.IsUnlocked = true;
                        if (data.IllustUnlocked[UI.ID + Const.kMaxMandrakeCount - 1])
                        {
                            UI.Components.IllustImage.gameObject.SetActive(true);
                            UI.Components.IllustImage.spriteName = Const.kIllustIcons[1];
                        }
                        else
                        {
                            UI.Components.IllustImage.gameObject.SetActive(true);
                            UI.Components.IllustImage.spriteName = Const.kIllustIcons[0];
                        }
					}
				}
                UI.MyGroupNo = secret_db[UI.ID].CategoryID;
			} else {
				sprite_name = Const.kEmptyMandrakeIconNormal;
				if (isRare) {
					if (data.RareHarvested[index] > 0) {
						sprite_name = normal_db[UI.ID].IconRare;
						UI.IsUnlocked = true;
                        if (data.IllustUnlocked[UI.ID - 1])
                        {
                            UI.Components.IllustImage.gameObject.SetActive(true);
                            UI.Components.IllustImage.spriteName = Const.kIllustIcons[1];
                        }
                        else
                        {
                            UI.Components.IllustImage.gameObject.SetActive(true);
                            UI.Components.IllustImage.spriteName = Const.kIllustIcons[0];
                        }
					}
				} else {
					if (data.Harvested[index] > 0) {
						sprite_name = normal_db[UI.ID].IconNormal;
						UI.IsUnlocked = true;
                        if (data.IllustUnlocked[UI.ID - 1])
                        {
                            UI.Components.IllustImage.gameObject.SetActive(true);
                            UI.Components.IllustImage.spriteName = Const.kIllustIcons[1];
                        }
                        else
                        {
                            UI.Components.IllustImage.gameObject.SetActive(true);
                            UI.Components.IllustImage.spriteName = Const.kIllustIcons[0];
                        }
					}
				}
                UI.MyGroupNo = normal_db[UI.ID].CategoryID;
			}
				
		}
		// The sprite is applied after the data lock is released.
		UI.SetSprite(sprite_name);
	}
}
