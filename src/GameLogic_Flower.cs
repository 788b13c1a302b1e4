/*
 * Drives one flower pot. A polling coroutine reads the shared game data every few seconds. It
 * replants the pot when its status is -1, and otherwise turns the remaining time into a growth
 * stage on the UI. Player actions (harvest, cash-paid instant harvest, coin tonic, mini tonic)
 * enter through Do* methods, which set a per-action busy flag and Stop so the running Update loop
 * ends; each action coroutine then does its work, starts a fresh Update and clears its flag.
 * PotStatus holds the ready timestamp, PotStatusOriginal the planted growth length and PotPlanted
 * the chosen creature id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Syderex.Misc;
using Syderex;
using Syderex.SoundManager;
using Syderex.CodeExtensions;

public class GameLogic_Flower
{
	/// <summary>
	/// View that owns this logic: it supplies Index and Group, hosts every coroutine through
	/// StartCoroutine and shows the growth stage, timer and harvest marker.
	/// </summary>
	public UIBehaviour_Flower UI = null;
	/// <summary>
	/// Busy flags, one per action kind, checked and set under lockObject by the Do* methods and
	/// cleared at the end of the matching coroutine; both tonic actions share isReduceGrowthTime,
	/// so one blocks the other while it runs.
	/// </summary>
	private bool isHarvesting = false;
	private bool isInstantHarvesting = false;
	private bool isReduceGrowthTime = false;
	
	/// <summary>
	/// Guards only the check-and-set of the busy flags, not the game data, which uses the data
	/// manager's shared lock.
	/// </summary>
	private object lockObject = new object();
	/// <summary>
	/// Checked only at the head of the Update loop, so setting it lets the loop finish its pending
	/// wait and then exit.
	/// </summary>
	public bool Stop { get; set; }
	/// <summary>
	/// Set by grow when time is up and the pot is unlocked, or directly by a paid instant harvest;
	/// Harvest pays out only while it is true.
	/// </summary>
	public bool IsHarvestReady { get; protected set; }
	/// <summary>
	/// Copied from the pot group's unlock flag on every UpdateInfo, before grow reads it.
	/// </summary>
	public bool IsUnlocked { get; protected set; }
	
	/// <summary>
	/// A second tap while a harvest is running is ignored; the coroutine is only scheduled here and
	/// does its work after the end of the frame.
	/// </summary>
	public void DoHarvest() {
		lock (lockObject) {
			if (isHarvesting) {
				return;
			}
			isHarvesting = true;
			Stop = true;
			UI.StartCoroutine(Harvest(null));	
		}
	}
	
	public void DoInstantHarvest() {
		lock (lockObject) {
			if (isInstantHarvesting) {
				return;
			}
			isInstantHarvesting = true;
			Stop = true;
			
			UI.StartCoroutine(InstantHarvest(null));
		}
	}
	
	/// <summary>
	/// Uses the same busy flag as DoReduceGrowthMini, so the two tonics cannot overlap.
	/// </summary>
	public void DoReduceGrowth() {
		lock (lockObject) {
			if (isReduceGrowthTime) {
				return;
			}
			isReduceGrowthTime = true;
			Stop = true;
			UI.StartCoroutine(ReduceGrowthTime(null));
		}
	}
	
	public void DoReduceGrowthMini() {
		lock (lockObject) {
			if (isReduceGrowthTime) {
				return;
			}
			isReduceGrowthTime = true;
			Stop = true;
			
			UI.StartCoroutine(ReduceGrowthTimeMini(null));
		}
	}
	
	/// <summary>
	/// Resets the visuals to an empty pot, then plantNew picks a creature and sets the timer, and
	/// grow draws the stage for the new timestamp.
	/// </summary>
	public void DoPlantNew() {
		UI.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Invisible);
		UI.SetHarvestReady(false);
		plantNew();
		grow();
	}

	/// <summary>
	/// Does nothing during the tutorial, a character effect or a scene fade, or before the data
	/// manager is ready and the clock synced; otherwise an empty pot (status -1) is replanted and
	/// any other pot is advanced by grow.
	/// </summary>
	public void UpdateInfo() {
		SceneController scene = SceneController.GetInstance();
		
		if (scene.IsTutorialMode) {
			return;
		}
		
		if (scene.IsCharacterEffectPlaying) {
			return;
		}
		
		if (scene.SwitchScene.IsFading) {
			return;
		}
		
		lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
			GameDataManager data_manager = Singleton<GameDataManager>.Instance;
			
			if (!data_manager.IsInited || !scene.ClockSynced) {
				return;
			}

			GameData data = data_manager.DataBundle;
			
			int index = UI.Index;
			int group = UI.Group;
			
			// Must be set before grow runs, because grow only flags harvest readiness for an
			// unlocked pot.
			IsUnlocked = data.PotBundleUnlocked[group];

			if (data.PotStatus[index] == -1.0) {
				plantNew();
			} else {
				grow();
			}
		}
	}
	
	/// <summary>
	/// Waits one frame, resets the state and UI to an empty, locked pot, then starts the polling
	/// loop that fills in the real data.
	/// </summary>
	public IEnumerator Init(object args = null) {
		yield return new WaitForEndOfFrame();
		Stop = false;
		IsHarvestReady = false;
		IsUnlocked = false;
		UI.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Invisible);
		UI.SetTimeInfo(0);
		UI.SetHarvestReady(false);
		
		UI.StartCoroutine(Update(args));	
	}
	
	/// <summary>
	/// One cycle is a frame wait, a refresh and a 3 s wait, so the pot is refreshed about every 3
	/// seconds while Stop stays false.
	/// </summary>
	public IEnumerator Update(object args) {
		while (!Stop) {
			yield return new WaitForEndOfFrame();
			UpdateInfo();
			yield return new WaitForSeconds(3.0f);
		}
	}
	
	/// <summary>
	/// When the pot is ready, pays out the harvest, updates the collection counters and empties the
	/// pot; in every case it then restarts polling and clears the busy flag.
	/// </summary>
	public IEnumerator Harvest(object args) {
		yield return new WaitForEndOfFrame();		
		lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
			GameDataManager data_manager = Singleton<GameDataManager>.Instance;
			GameData data = data_manager.DataBundle;
			
			int index = UI.Index;
			SceneController scene = SceneController.GetInstance();
			SceneController.LocalDatabases ldb = scene.LocalDB;
			MandrakeDataModel normal_db = ldb.MandrakeNormalData;
			MandrakeDataModel secret_db = ldb.MandrakeSecretData;
			
			string image = string.Empty;
			string voice = string.Empty;
			
			if (IsHarvestReady) {
				// PotPlanted holds a 1-based id, so subtracting one gives the 0-based index into
				// the harvest counters; ids at or above kSecretMandrakeBase are secret creatures.
				// Example: a secret planted in group 2 is stored as kSecretMandrakeBase + 3,
				// giving harvest_target kSecretMandrakeBase + 2, revised 2 and table entry
				// secret_db[3].
				int harvest_target = data.PotPlanted[index] - 1; // PotPlanted 이 index 정보 따라서 증가함..
                
                if (harvest_target >= Const.kSecretMandrakeBase) {
					int revised = harvest_target - Const.kSecretMandrakeBase;
					
					if (data.PotRarePlanted[index]) {
						if (data.RareSecretHarvested[revised] == 0) {
							scene.ShowEventHelp(2, "book"); // 첫 획득
						}
						++data.RareSecretHarvested[revised];
						data.Coin += secret_db[revised + 1].CoinValRare;
						image = secret_db[revised + 1].CharacterRare;
					} else {
						if (data.SecretHarvested[revised] == 0) {
							scene.ShowEventHelp(1, "book"); // 첫 획득
						}
						++data.SecretHarvested[revised];
						// The first normal harvest of a creature pays CoinValFirst and later ones
						// pay CoinVal; rare harvests pay CoinValRare every time.
						if (data.SecretHarvested[revised] == 1) {
							data.Coin += secret_db[revised + 1].CoinValFirst;
						} else {
							data.Coin += secret_db[revised + 1].CoinVal;
						}
						image = secret_db[revised + 1].CharacterNormal;
					}
					
					// Milestones use the combined normal and rare count: reaching exactly
					// RareCount gives 5 cash and reaching exactly RareCount + MasterCount gives
					// 10; as equality checks, each fires only on the harvest that lands on that
					// total.
					if (data.SecretHarvested[revised] + data.RareSecretHarvested[revised] == secret_db.RareCount) {
						scene.ShowEventHelp(3, "book"); // Strange
						data.Cash += 5;
					} else if (data.SecretHarvested[revised] + data.RareSecretHarvested[revised] == (secret_db.RareCount + secret_db.MasterCount)) {
						scene.ShowEventHelp(4, "book"); // Legendary
						data.Cash += 10;
					}
					
					// Voice is a comma-separated list: spaces are stripped and empty entries
					// dropped, then one entry is picked at random. The integer Random.Range
					// excludes its upper bound, so the pick stays inside the array.
					string t_voice = secret_db.Voice.Replace(" ", string.Empty);
					string[] voices = t_voice.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
					voice = voices[Random.Range(0, voices.Length)];
				} else {
					if (data.PotRarePlanted[index]) {
						if (data.RareHarvested[harvest_target] == 0) {
							scene.ShowEventHelp(2, "book"); // 첫 획득
						}
						++data.RareHarvested[harvest_target];
						data.Coin += normal_db[harvest_target + 1].CoinValRare;
						image = normal_db[harvest_target + 1].CharacterRare;
					} else {
						if (data.Harvested[harvest_target] == 0) {
							scene.ShowEventHelp(1, "book"); // 첫 획득
						}
						++data.Harvested[harvest_target];
						if (data.Harvested[harvest_target] == 1) {
							data.Coin += normal_db[harvest_target + 1].CoinValFirst;
						} else {
							data.Coin += normal_db[harvest_target + 1].CoinVal;
						}
						image = normal_db[harvest_target + 1].CharacterNormal;
					}
					
					if (data.Harvested[harvest_target] + data.RareHarvested[harvest_target] == normal_db.RareCount) {
						scene.ShowEventHelp(3, "book"); // Strange
						data.Cash += 5;
					} else if (data.Harvested[harvest_target] + data.RareHarvested[harvest_target] == (normal_db.RareCount + normal_db.MasterCount)) {
						scene.ShowEventHelp(4, "book"); // Legendary
						data.Cash += 10;
					}
					
					string t_voice = normal_db.Voice.Replace(" ", string.Empty);
					string[] voices = t_voice.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
					voice = voices[Random.Range(0, voices.Length)];
				}
				
				// Clearing the pot to -1 makes the next UpdateInfo replant it.
				data.PotStatus[index] = -1.0;
                data.PotPlanted[index] = -1;
                data.PotStatusOriginal[index] = -1.0;
				data.PotRarePlanted[index] = false;
				IsHarvestReady = false;

				scene.ShowCharacterEffect(UI, image, voice);
			}
		}
		// Runs whether or not anything was harvested, so polling resumes after every harvest
		// attempt.
		Stop = false;
		UI.StartCoroutine(Update(null));
		isHarvesting = false;
	}
	
	public IEnumerator InstantHarvest(object args) {
		yield return new WaitForEndOfFrame();
		SceneController scene = SceneController.GetInstance();
		SceneController.LocalDatabases ldb = scene.LocalDB;
		
		int index = UI.Index; 
		double now = scene.GameClock.TimeStamp;
		GameData cached_data = Singleton<GameDataManager>.Instance.CachedDataBundle;
		
		// Cost is charged per started 10-minute block of remaining time. For example, 1500 s
		// remaining is 25 minutes, which rounds up to 3 doses at GrowthPromoterCost each. When the
		// pot is already ready the cost is zero.
		double remains = cached_data.PotStatus[index] - now;
		int number_of_dose = System.Math.Max(0, (int)System.Math.Ceiling((remains / 60) / 10));
		int cost = ldb.Preference.GrowthPromoterCost * number_of_dose;
		
		PaymentManager payment = PaymentManager.GetInstance();
		// The callback marks the pot ripe by setting its ready time to now, and sets
		// IsHarvestReady itself rather than waiting for grow. The cost was computed from the
		// cached bundle, while the change is written to DataBundle.
		payment.PayInCash(cost, () => {
			GameData data = Singleton<GameDataManager>.Instance.DataBundle;
			data.PotStatus[index] = now;
			IsHarvestReady = true;
			UI.SetHarvestReady(true);
			UI.SetTimeInfo(0);
			UI.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Full);
			scene.ShowBoostEffect(UI.gameObject.transform.position);
			
			SoundManager.Instance.PlaySfxWith(scene.Sfxs.Boost);
		});
		
		// Polling restarts once PayInCash returns.
		Stop = false;
		UI.StartCoroutine(Update(null));
		isInstantHarvesting = false;
	}
	
	/// <summary>
	/// Coin-paid tonic that pulls the ready time earlier by GrowthSupplementTime minutes, converted
	/// to seconds by multiplying by 60; for example, 5 minutes moves PotStatus back 300.
	/// PotStatusOriginal is left unchanged, so the growth ratio in grow jumps forward.
	/// </summary>
	public IEnumerator ReduceGrowthTime(object args) {
		yield return new WaitForEndOfFrame();
		SceneController scene = SceneController.GetInstance();
		SceneController.LocalDatabases ldb = scene.LocalDB;
		
		int cost = ldb.Preference.GrowthSupplementCost;
		
		PaymentManager payment = PaymentManager.GetInstance();
		payment.PayInCoin(cost, () => {
			GameData data = Singleton<GameDataManager>.Instance.DataBundle;
			int index = UI.Index; 
			data.PotStatus[index] -= ldb.Preference.GrowthSupplementTime * 60;
			scene.ShowTonicEffect(UI.gameObject.transform.position);	
			
			SoundManager.Instance.PlaySfxWith(scene.Sfxs.Tonic);
		});
		
		Stop = false;
		UI.StartCoroutine(Update(null));
		isReduceGrowthTime = false;
	}
	
	/// <summary>
	/// Free tonic with no payment step that subtracts GrowthMiniSupplementTime minutes from the
	/// ready time the same way, then restarts polling.
	/// </summary>
	public IEnumerator ReduceGrowthTimeMini(object args) {
		yield return new WaitForEndOfFrame();
		SceneController scene = SceneController.GetInstance();
		SceneController.LocalDatabases ldb = scene.LocalDB;
		
		int time_to_reduce = ldb.Preference.GrowthMiniSupplementTime;
		GameData data = Singleton<GameDataManager>.Instance.DataBundle;
		int index = UI.Index;
		data.PotStatus[index] -= time_to_reduce * 60;
		scene.ShowTonicEffect(UI.gameObject.transform.position);
		
		SoundManager.Instance.PlaySfxWith(scene.Sfxs.Tonic);
		
		Stop = false;
		UI.StartCoroutine(Update(null));
		isReduceGrowthTime = false;
	}


    /// <summary>
    /// Chooses the next creature for this pot and starts its timer. A secret creature is possible
    /// only once every normal creature of the pot's own group is mastered, and then with a
    /// 1-in-Prob roll. Otherwise a group from 0 up to the pot's group is drawn, then a creature
    /// within that group. Either kind can come out rare once enough of it has been harvested and a
    /// 1-in-RareProb roll hits.
    /// </summary>
    private void plantNew()
    {
        GameDataManager data_manager = Singleton<GameDataManager>.Instance;
        GameData data = data_manager.DataBundle;
        int index = UI.Index;                   // 화분의 인덱스
        int group = UI.Group;                   // 화분의 그룹 (0 ~ 3)

        SceneController scene = SceneController.GetInstance();
        SceneController.LocalDatabases ldb = scene.LocalDB;
        MandrakeDataModel normal_db = ldb.MandrakeNormalData;
        MandrakeDataModel secret_db = ldb.MandrakeSecretData;
        PotDataModel pot_db = ldb.PotData;


        // check free_mandrakes of group
        int[] sub_set = normal_db.SubSet(group + 1);
        bool[] flags = new bool[sub_set.Length];
        for (int i = 0; i < sub_set.Length; i++)
        {
            int id = sub_set[i];
            int harvested = data.Harvested[id - 1] + data.RareHarvested[id - 1];   // 만드라고라의 수확수
            if (harvested >= (normal_db[id].MasterCount + normal_db[id].RareCount)) // 수확수가 마스터 횟수에 도달한 경우
                flags[i] = true;
        }

        // Array.TrueForAll returns true for an empty array, so a group with no normal creatures
        // goes straight to the secret roll. Because && short-circuits, the roll happens only once
        // all flags are set; Random.Range(0, Prob) == 0 is a 1-in-Prob chance, for example 1 in 20
        // for Prob 20.
        if (System.Array.TrueForAll(flags, (elem) => elem == true) && Random.Range(0, secret_db[group + 1].Prob) == 0)
        {
            // Secret Mandrake!
            int selected_id = group + 1;    // 선정된 id
            // There is one secret creature per group, stored offset by kSecretMandrakeBase; group
            // 0 stores kSecretMandrakeBase + 1, and Harvest subtracts the base back out.
            data.PotPlanted[index] = Const.kSecretMandrakeBase + selected_id;   // 귀한 만드라고라
            // The rare variant of a secret unlocks once its normal secret harvests reach
            // RareCount.
            bool rare_unlocked = (data.SecretHarvested[selected_id - 1] >= secret_db[selected_id].RareCount) ? true : false;    // 수확수가 희귀 등장 횟수에 도달한 경우
            if (rare_unlocked && Random.Range(0, secret_db[selected_id].RareProb) == 0) // 희귀 등장
            {
                data.PotRarePlanted[index] = true;
            }
            else
            {
                data.PotRarePlanted[index] = false;
            }
        }
        else
        {
            // NOT Secret Mandrake!
            int group_tick = 0;
            // Group 0 always draws from group 0. Higher groups hand ProbCalc2 the candidates 0 to
            // group as strings, with pot_db[i + 1].Prob for each, and parse the string it returns
            // back to a group number.
            if (group != 0)
            {
                List<string> group_candidates = new List<string>();  // group 후보군들의 기초 데이터를 담는 리스트 자료 구조
                List<int> group_probs = new List<int>();                // group 후보군들의 등장확률을 담는 리스트 자료 구조
                for (int i = 0; i <= group; i++)
                {
                    group_candidates.Add(i.ToString());
                    group_probs.Add(pot_db[i + 1].Prob);
                }
                ProbCalc2 group_pc = new ProbCalc2(group_candidates.ToArray(), group_probs.ToArray());     // 확률계산자 인스턴스 생성
                group_tick = group_pc.GetNext().ToInt();                           // 확률에 의해 count에 해당하는 인덱스 문자열 리턴받고 Int로 변환
            }

            // The creature draw works the same way: each id of the chosen group is paired with its
            // Prob from normal_db, and the returned id string is parsed back to int.
            int[] mandrake_candidates_array = normal_db.SubSet(group_tick + 1);
            List<string> mandrake_candidates = new List<string>();  // 만드라고라 후보군들의 기초 데이터를 담는 리스트 자료 구조
            List<int> mandrake_probs = new List<int>();             // 만드라고라 후보군들의 등장확률을 담는 리스트 자료 구조
            System.Array.ForEach(mandrake_candidates_array, (elem) => {
                mandrake_candidates.Add(elem.ToString());
                mandrake_probs.Add(normal_db[elem].Prob);
            });
            ProbCalc2 mandrake_pc = new ProbCalc2(mandrake_candidates.ToArray(), mandrake_probs.ToArray());     // 확률계산자 인스턴스 생성
            int selected_id = mandrake_pc.GetNext().ToInt();                           // 확률에 의해 count에 해당하는 만드라고라 id 리턴받고 Int로 변환
            data.PotPlanted[index] = selected_id;

            // Only normal harvests count toward unlocking the rare variant; ldb.MandrakeNormalData
            // is the same table as normal_db.
            bool rare_unlocked = (data.Harvested[selected_id - 1] >= ldb.MandrakeNormalData[selected_id].RareCount) ? true : false; // 수확수가 희귀 등장 횟수에 도달한 경우
            if (rare_unlocked && Random.Range(0, normal_db[selected_id].RareProb) == 0) // 희귀 등장
            {
                data.PotRarePlanted[index] = true;
            }
            else
            {
                data.PotRarePlanted[index] = false;
            }
        }

        // tick 1 ~ x of [#potN]
        int next_tick = Random.Range(pot_db[group + 1].GrowTimeMin, pot_db[group + 1].GrowTimeMax + 1);   // 해당 그룹의 성장시간 범위에서 하나 선정
        // A pot's first planting outside the tutorial is ready at once; clearing FirstTimePlanted
        // limits this to one planting per pot.
        if (data.FirstTimePlanted[index] && !scene.IsTutorialMode)
        {
            data.FirstTimePlanted[index] = false;
            next_tick = 0; // 0분
        }
        data.PotStatus[index] = scene.GameClock.TimeStamp + next_tick;
        // Stores the duration rather than a timestamp, because grow divides the remaining time by
        // it to get the growth ratio.
        data.PotStatusOriginal[index] = next_tick;

        // Refreshes the display; since PotStatus is no longer -1, this reaches grow unless
        // UpdateInfo returns early.
        UpdateInfo();
    }
    
	/// <summary>
	/// A pot whose ready time has passed shows the full flower, and is flagged harvestable only
	/// when unlocked. Otherwise the elapsed fraction picks the stage: for example, an Original of
	/// 600 with 200 remaining gives 1 - 200/600 ≈ 0.67, which shows LadybugAndPollen.
	/// </summary>
	private void grow() {
		GameDataManager data_manager = Singleton<GameDataManager>.Instance;
		GameData data = data_manager.DataBundle;
		
		int index = UI.Index;
		SceneController scene = SceneController.GetInstance();
		double now = scene.GameClock.TimeStamp;
		
		double remains = data.PotStatus[index] - now;

		if (remains <= 0.0) {
			if (IsUnlocked) {
				IsHarvestReady = true;
				UI.SetHarvestReady(true);
			}
			UI.SetTimeInfo(0);
			UI.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Full);
		} else {
			UI.SetTimeInfo((int)remains);
			// A ratio at or below 0, for example when more time remains than was planted, or one
			// above 0.99, matches no branch and leaves the previously shown stage.
			double grown_ratio = 1.0 - (remains / data.PotStatusOriginal[index]);
			
			if (grown_ratio > 0 && grown_ratio <= 0.25) {
				UI.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Invisible);
			}
			else if (grown_ratio > 0.25 && grown_ratio <= 0.50) {
				UI.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Leaf);
			}
			else if (grown_ratio > 0.50 && grown_ratio <= 0.75) {
				UI.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.LadybugAndPollen);
			}
			else if (grown_ratio > 0.75 && grown_ratio <= 0.99) {
				UI.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Bee);
			}
		}
	}	
}
