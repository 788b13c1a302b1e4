/*
 * Fills the collection detail screen for the mandrake the UI points at and lets the player view or
 * buy its illustration. Init reads UI.ID (a 1-based database row), UI.IsSecret and UI.IsRare,
 * picks the normal or secret table, and pushes name, image, coin value, description, grade and
 * progress to the UI. ShowOrBuyIllrust checks the cached unlock flags and either opens the
 * illustration through showIllust or asks for confirmation and then calls buyIllust. A purchase
 * writes the unlock flag, refreshes the parent, reruns Init and opens the illustration.
 */
using UnityEngine;
using System.Collections;
using Syderex;
using Syderex.SoundManager;

public class GameLogic_CollectionDetail {


    /// <summary>
    /// View this logic reads its selection from and writes results to; every method dereferences
    /// it, so it must be set before any coroutine runs.
    /// </summary>
    public UIBehaviour_CollectionDetail UI;

    public GameLogic_CollectionDetail()
    {

    }

    public IEnumerator Init(object args = null)
    {
        yield return new WaitForEndOfFrame();

        lock (Singleton<GameDataManager>.Instance.SharedLockObject)
        {
            SceneController scene = SceneController.GetInstance();
            MandrakeDataModel normal_db = scene.LocalDB.MandrakeNormalData;
            MandrakeDataModel secret_db = scene.LocalDB.MandrakeSecretData;

            GameDataManager data_manager = Singleton<GameDataManager>.Instance;
            GameData data = data_manager.DataBundle;

            string name_tag = string.Empty;
            string character_image = string.Empty;
            int value = 0;
            int illust_cost = 0;
            string desc = string.Empty;
            string illustrator = string.Empty;
            // Button icon shown while the illustration is locked; replaced by the row's IllustIcon
            // once it is unlocked.
            string illusticon = "UI_btn_showillust";
            int count = 0;
            int count_max = 0;
            float count_rate = 0;
            bool is_illust_unlocked = false;

            // These defaults describe the lowest tier; only the Senior and Master branches replace
            // them.
            string rare_grade_sprite = "UI_grade_00";
            string progress_foreground_image = "UI_pb_bar_01";
            string progress_label_text = string.Empty;

            L10n locale = Singleton<L10n>.Instance;

            if (UI.IsSecret)
            {
                // Secret mandrakes show their database row number as-is in the name tag.
                name_tag = locale.Format("lbl_collection_detail_name_tag",
                    locale[secret_db[UI.ID].CharacterName],
                    locale[secret_db[UI.ID].CategoryName],
                    UI.ID);

                if (UI.IsRare)
                {
                    character_image = secret_db[UI.ID].CharacterRare;
                    value = secret_db[UI.ID].CoinValRare;
                }
                else
                {
                    character_image = secret_db[UI.ID].CharacterNormal;
                    value = secret_db[UI.ID].CoinVal;
                }

                illust_cost = secret_db[UI.ID].IllustCost;
                desc = locale[secret_db[UI.ID].DescText];
                illustrator = secret_db[UI.ID].Illustrator;

                // Arrays are 0-based, hence UI.ID - 1. Below RareCount the bar counts toward
                // RareCount; from RareCount it counts the surplus toward MasterCount (Senior);
                // from MasterCount + RareCount it is Master. With RareCount 10 and MasterCount 20,
                // a total of 4 gives 4/10, 15 gives 5/20, 30 gives 20/20 and 35 gives 25/20, a
                // rate above 1.
                int harvested_sum = data.SecretHarvested[UI.ID - 1] + data.RareSecretHarvested[UI.ID - 1];
                if (harvested_sum >= secret_db[UI.ID].MasterCount + secret_db[UI.ID].RareCount)
                {
                    count_max = secret_db[UI.ID].MasterCount;
                    count = harvested_sum - secret_db[UI.ID].RareCount;
                    rare_grade_sprite = "UI_grade_02";
                    progress_foreground_image = "UI_pb_bar_03";
                    progress_label_text = "Master";
                }
                else if (harvested_sum >= secret_db[UI.ID].RareCount)
                {
                    count_max = secret_db[UI.ID].MasterCount;
                    count = harvested_sum - secret_db[UI.ID].RareCount;
                    progress_foreground_image = "UI_pb_bar_02";
                    rare_grade_sprite = "UI_grade_01";
                    progress_label_text = "Senior";
                }
                else
                {
                    count_max = secret_db[UI.ID].RareCount;
                    count = harvested_sum;
                }
                count_rate = (float)count / (float)count_max;

                // Unlock flags share one array: normal mandrakes occupy the first
                // kMaxMandrakeCount slots and secret ones follow, so secret row 1 reads slot
                // kMaxMandrakeCount.
                is_illust_unlocked = data.IllustUnlocked[UI.ID - 1 + Const.kMaxMandrakeCount];
                if (is_illust_unlocked)
                {
                    illusticon = secret_db[UI.ID].IllustIcon;
                }

                // Voice holds comma-separated names; empty pieces, such as one from a trailing
                // comma, are dropped.
                UI.Voices = secret_db[UI.ID].Voice.Split(new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                // The number shown is relative to the category, subtracting 3 for each earlier
                // category: row 7 in category 3 shows 7 - 6 = 1.
                name_tag = locale.Format("lbl_collection_detail_name_tag",
                    locale[normal_db[UI.ID].CharacterName],
                    locale[normal_db[UI.ID].CategoryName],
                    UI.ID - 3 * (normal_db[UI.ID].CategoryID - 1));

                if (UI.IsRare)
                {
                    character_image = normal_db[UI.ID].CharacterRare;
                    value = normal_db[UI.ID].CoinValRare;
                }
                else
                {
                    character_image = normal_db[UI.ID].CharacterNormal;
                    value = normal_db[UI.ID].CoinVal;
                }

                illust_cost = normal_db[UI.ID].IllustCost;
                desc = locale[normal_db[UI.ID].DescText];
                illustrator = normal_db[UI.ID].Illustrator;

                // Same tiering as the secret branch, using the normal harvest arrays and
                // thresholds.
                int harvested_sum = data.Harvested[UI.ID - 1] + data.RareHarvested[UI.ID - 1];
                if (harvested_sum >= normal_db[UI.ID].MasterCount + normal_db[UI.ID].RareCount)
                {
                    count_max = normal_db[UI.ID].MasterCount;
                    count = harvested_sum - normal_db[UI.ID].RareCount;
                    rare_grade_sprite = "UI_grade_02";
                    progress_foreground_image = "UI_pb_bar_03";
                    progress_label_text = "Master";
                }
                else if (harvested_sum >= normal_db[UI.ID].RareCount)
                {
                    count_max = normal_db[UI.ID].MasterCount;
                    count = harvested_sum - normal_db[UI.ID].RareCount;
                    progress_foreground_image = "UI_pb_bar_02";
                    rare_grade_sprite = "UI_grade_01";
                    progress_label_text = "Senior";
                }
                else
                {
                    count_max = normal_db[UI.ID].RareCount;
                    count = harvested_sum;
                }
                count_rate = (float)count / (float)count_max;

                is_illust_unlocked = data.IllustUnlocked[UI.ID - 1];
                if (is_illust_unlocked)
                {
                    illusticon = normal_db[UI.ID].IllustIcon;
                }

                UI.Voices = normal_db[UI.ID].Voice.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            }

            UI.SetMandrakeInfo(name_tag, character_image, value, illust_cost, desc, illustrator, illusticon, 
                is_illust_unlocked, rare_grade_sprite, progress_foreground_image, progress_label_text);
            UI.SetMandrakeCount(!UI.IsRare, count, count_max, count_rate);
        }
        yield break;

    }

    /// <summary>
    /// Decides from the cached game data rather than the live bundle, and without taking the shared
    /// lock.
    /// </summary>
    public IEnumerator ShowOrBuyIllrust(object args = null)
    {
        SceneController scene = SceneController.GetInstance();
        MandrakeDataModel normal_db = scene.LocalDB.MandrakeNormalData;
        MandrakeDataModel secret_db = scene.LocalDB.MandrakeSecretData;

        GameDataManager data_manager = Singleton<GameDataManager>.Instance;
        GameData cached_data = data_manager.CachedDataBundle;

        int id = UI.ID;
        int cost = 0;
        
        // The cost is read with the 1-based table row before the offset; only the unlock index is
        // shifted past the normal slots.
        if (UI.IsSecret)
        {
            cost = secret_db[id].IllustCost;
            id += Const.kMaxMandrakeCount;
        }
        else
        {
            cost = normal_db[id].IllustCost;
        }

        if (cached_data.IllustUnlocked[id - 1])
        {
            showIllust(id);
        }
        else
        {
            SoundManager.Instance.PlaySfxWith(scene.Sfxs.Click, -1f);

            // Confirmation uses message box 7; its first callback starts the purchase with the
            // already shifted id and the cost.
            scene.ShowMsgbox(7,
                (object event_args) => { buyIllust(id, cost); },
                null, null);
        }

        yield break;
    }
    

    /// <summary>
    /// Fades out, hides the main UI, shows the illustration view with the sprite for UI.ID from the
    /// secret or normal table chosen by UI.IsSecret, then fades back in.
    /// </summary>
    private void showIllust(int id)
    {
        SceneController scene = SceneController.GetInstance();
        MandrakeDataModel normal_db = scene.LocalDB.MandrakeNormalData;
        MandrakeDataModel secret_db = scene.LocalDB.MandrakeSecretData;

        SoundManager.Instance.PlaySfxWith(scene.Sfxs.SwitchScene2, -1f);

        scene.SwitchScene.FadeOut( () =>
        {
            scene.SetActiveMainUI = false;
            
            UIBehaviour_CollectionIllrust collection_illrust =
                scene.ShowUI(scene.UI.CollectionIllrust, false).GetComponent<UIBehaviour_CollectionIllrust>();

            if (UI.IsSecret)
            {
                collection_illrust.SpriteName = secret_db[UI.ID].Illust;
            }
            else
            {
                collection_illrust.SpriteName = normal_db[UI.ID].Illust;
            }

            scene.SwitchScene.FadeIn(null);
        });
    }

    private void buyIllust(int id, int cost)
    {
        // Everything else happens in the callback handed to PayInCoin, which writes to the live
        // DataBundle rather than the cached copy.
        PaymentManager.GetInstance().PayInCoin(cost, () =>
            {
                GameDataManager data_manager = Singleton<GameDataManager>.Instance;
                GameData data = data_manager.DataBundle;
                // id is the unlock-array index, already shifted for secret mandrakes, so id - 1 is
                // its slot.
                data.IllustUnlocked[id - 1] = true;

                // The flag is set before Init restarts so the redrawn detail shows the unlocked
                // icon; the coroutine is started on UI because this class derives from no
                // MonoBehaviour.
                UI.Parent.Refresh();
                UI.StartCoroutine(Init(null));
                showIllust(id);
            });
    }

}
