/*
 * Runs the master-collection screen. Init sets one flag per normal and secret creature telling
 * whether it is mastered, and passes the flags to the UI along with the state of the collection
 * illustration. ShowOrBuyIllrust opens that illustration if it is owned; otherwise it asks through
 * a message box and buys it with coins, then refreshes the screen and opens it.
 */
using UnityEngine;
using System.Collections;
using Syderex;
using Syderex.SoundManager;

public class GameLogic_MasterCollection
{
	public UIBehaviour_MasterCollection UI = null;
	
	public IEnumerator Init(object args = null) {
		yield return new WaitForEndOfFrame();
		
		lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
			SceneController scene = SceneController.GetInstance();
			MandrakeDataModel normal_db = scene.LocalDB.MandrakeNormalData;
			MandrakeDataModel secret_db = scene.LocalDB.MandrakeSecretData;
			
			GameDataManager data_manager = Singleton<GameDataManager>.Instance;
			GameData data = data_manager.DataBundle;
			
			// Normal creatures fill the first kMaxMandrakeCount slots and secret ones follow.
			bool[] ret = new bool[Const.kMaxMandrakeCount + Const.kMaxSecretMandrakeCount];
		
			for (int iter = 0; iter < Const.kMaxMandrakeCount; ++iter) {
				// Mastered needs the combined count to reach MasterCount + RareCount and at least
				// one rare harvest; for example, with MasterCount 10 and RareCount 5, 13 normal
				// plus 2 rare harvests give 15 and count as mastered.
				int t_count = normal_db[iter+1].MasterCount + normal_db[iter+1].RareCount;
				
				// 일반 수확이 마스터 횟수 보다 크고, 희귀 수확이 0보다 크면 아이콘 변경
				if (data.Harvested[iter]  + data.RareHarvested[iter]>= t_count && (data.RareHarvested[iter] > 0)) {
					ret[iter] = true;
				}
			}
			
			for (int iter = 0; iter < Const.kMaxSecretMandrakeCount; ++iter) {
				int t_count = secret_db[iter+1].MasterCount + secret_db[iter+1].RareCount;
				
				// 일반 수확이 마스터 횟수 보다 크고, 희귀 수확이 0보다 크면 아이콘 변경
				if (data.SecretHarvested[iter] + data.RareSecretHarvested[iter] >= t_count && (data.RareSecretHarvested[iter] > 0)) {
					ret[(iter + Const.kMaxMandrakeCount)] = true;
				}
			}
			
			UI.SetMandrakeIcon(ret);

            // Slot 19 is the illustration with id 20 used below, since the ids are 1-based.
            string icon_name = ( data.IllustUnlocked[19] ) ? "icon_s1_illust_masterscollection" : "UI_btn_showillust";
            UI.SetIllrustIcon(data.IllustUnlocked[19], icon_name);
		}
	}

    public IEnumerator ShowOrBuyIllrust(object args = null)
    {
        SceneController scene = SceneController.GetInstance();
        PreferenceDataModel preference_db = scene.LocalDB.Preference;
        GameDataManager data_manager = Singleton<GameDataManager>.Instance;
        GameData cached_data = data_manager.CachedDataBundle;

        int id = 20;
        int cost = preference_db.MastersCollectionIllustCost;
        // Ownership is read from the cached bundle, while the purchase writes to DataBundle.
        if (cached_data.IllustUnlocked[id - 1])
        {
            showIllust(id);
        }
        else
        {
            SoundManager.Instance.PlaySfxWith(scene.Sfxs.Click);
            // Message box 7's confirm callback starts the purchase; no cancel handler is passed.
            scene.ShowMsgbox(7, (event_args) => { buyIllust(id, cost); }, null);
        }

        yield break;
    }

    private void showIllust(int id)
    {
        SceneController scene = SceneController.GetInstance();
        SoundManager.Instance.PlaySfxWith(scene.Sfxs.SwitchScene2);
        scene.SwitchScene.FadeOut(delegate {
            // The illustration UI is created inside the fade-out callback, then the screen fades
            // back in.
            UIBehaviour_CollectionIllrust ui = scene.ShowUI(scene.UI.CollectionIllrust, false).GetComponent<UIBehaviour_CollectionIllrust>();
            ui.SpriteName = "mastercollection";
            scene.SwitchScene.FadeIn();
        });
    }

    private void buyIllust(int id, int cost)
    {
        PaymentManager payment_manager = PaymentManager.GetInstance();
        payment_manager.PayInCoin(cost, () =>
        {
            GameData data = Singleton<GameDataManager>.Instance.DataBundle;
            data.IllustUnlocked[id - 1] = true;
            // Besides setting the flag in the game data, the unlock is also saved separately
            // through Storage.
            Storage.Save("set_master_illust_unlocked", true);
            // Init is restarted so the icon and button reflect the purchase.
            UI.StartCoroutine(Init(null));
            showIllust(id);
        });
    }
}
