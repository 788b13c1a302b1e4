/*
 * Computes the collection screen's three totals and hands them to the UI in one SetCountText call.
 * Init is a coroutine: it waits for the end of the frame, then, while holding the game data
 * manager's shared lock, reads the saved harvest arrays and the per-mandrake thresholds from the
 * local database.
 */
using UnityEngine;
using System.Collections;
using Syderex;
using System.Collections.Generic;

public class GameLogic_Collection {


    public UIBehaviour_Collection UI;

    public GameLogic_Collection()
    {

    }

    public IEnumerator Init(object args = null)
    {
        yield return new WaitForEndOfFrame();
        
        SceneController scene = SceneController.GetInstance();
        lock ( Singleton<GameDataManager>.Instance.SharedLockObject )
        {
            GameDataManager data_manager = Singleton<GameDataManager>.Instance;
            GameData data = data_manager.DataBundle;

            MandrakeDataModel normal_db = scene.LocalDB.MandrakeNormalData;
            MandrakeDataModel secret_db = scene.LocalDB.MandrakeSecretData;
            int normal_count = 0;
            
            // Each positive element of either the normal or the rare harvest array adds one, so an
            // index with both kinds harvested adds two.
            System.Array.ForEach<int>(data.Harvested, elem =>
                {
                    if (elem > 0)
                        normal_count++;
                });

            System.Array.ForEach<int>(data.RareHarvested, elem =>
                {
                    if (elem > 0)
                        normal_count++;
                });

            int secret_count = 0;


            System.Array.ForEach<int>(data.SecretHarvested, elem =>
                {
                    if (elem > 0)
                        secret_count++;
                });

            System.Array.ForEach<int>(data.RareSecretHarvested, elem =>
                {
                    if (elem > 0)
                        secret_count++;
                });

            int master_count = 0;
            // Harvest arrays are 0-based while database rows start at 1, hence i + 1. A mandrake
            // counts as mastered when its total reaches MasterCount plus RareCount and at least
            // one rare was harvested; with RareCount 10 and MasterCount 20, 25 normal plus 5 rare
            // gives 30 >= 30.
            for (int i = 0; i < Const.kMaxMandrakeCount; i++ )
            {
                int harvested_sum = data.Harvested[i] + data.RareHarvested[i];
                if (harvested_sum >= normal_db[i + 1].MasterCount + normal_db[i + 1].RareCount && data.RareHarvested[i] > 0)
                {
                    master_count++;
                }
            }
            for (int i = 0; i < Const.kMaxSecretMandrakeCount; i++)
            {
                int harvested_sum = data.SecretHarvested[i] + data.RareSecretHarvested[i];
                if (harvested_sum >= secret_db[i + 1].MasterCount + secret_db[i + 1].RareCount && data.RareSecretHarvested[i] > 0)
                {
                    master_count++;
                }
            }

            UI.SetCountText(normal_count, secret_count, master_count);

        }

        yield break;

    }

    
}
