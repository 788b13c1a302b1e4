/*
 * Runs a scripted tutorial on top of the real garden UI, using a separate GameData in place of the
 * player's values. Init checks a stored flag. If the flag is not set, Init builds the dummy data
 * and caches the garden's flower and pot bundle widgets. It then fills a table of numbered step
 * coroutines, turns on tutorial mode and runs step 1. Later steps are started by number through
 * SetDummyUI. Each step waits for the end of a frame, then rewrites widgets and the dummy coin and
 * cash values directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	/* FIELDS */
	UIBehaviour_Garden uiGarden;
	UIBehaviour_Flower[] uiFlowers;
	UIBehaviour_PotBundle[] uiPotBundles;
	UIBehaviour_FlowerPop uiFlowerPop;
	
	/// <summary>
	/// Maps step ids 1 to 10 to the coroutine for each step. Each enumerator is created once, in
	/// buildTutorialUI. SetDummyUI works only after Init has built this table, and an id outside 1
	/// to 10 throws KeyNotFoundException.
	/// </summary>
	Dictionary<int, IEnumerator> dummyUITable;
	
	/* ACCESSORS */
	public GameData DummyData { get; protected set; }
	
	/* METHODS */
	public static TutorialManager GetInstance() {
		// Looks up the object tagged SceneController and returns its TutorialManager component.
		// When no such object exists, it logs a line and returns null.
		GameObject sceneController = GameObject.FindGameObjectWithTag("SceneController");
		
		if (sceneController != null) {
			return sceneController.GetComponent<TutorialManager>();
		}
		
		Debug.Log("TutorialManager not found.");
		
		return null;
	}
	
	/* ROUTINES */
	void Start() {

	}
	
	void OnDisable() {
		// Stops any running step coroutine when this component is disabled.
		StopAllCoroutines();
	}
	
	public void Init() {
		// The flag defaults to false, so with nothing saved the tutorial starts. Once the flag is
		// stored as true, Init does nothing and DummyData stays unset.
		bool flag = Syderex.Storage.Load("set_tutorial", false);
	
		if (!flag) {
			Debug.Log("Tutorial mode set.");
		
			// The dummy data and the step table must exist before tutorial mode is switched on and
			// step 1 runs, because the steps read DummyData and the cached widgets.
			buildDummyData();
			buildTutorialUI();
		
			// 서버 데이터 더미로 변환, UI은 더미 데이터 기준으로 갱신
			SceneController.GetInstance().IsTutorialMode = true;
		
			SceneController.GetInstance().ShowTutorial(1);
			SetDummyUI(1);
		}
	}
	
	public void GiveCoin(int amount) {
		// Changes only the dummy balance, and needs Init to have built DummyData first.
		DummyData.Coin += amount;
	}
	
	public void GiveCash(int amount) {
		DummyData.Cash += amount;
	}
    
    public void SetDummyUI(int id) {
        StartCoroutine(dummyUITable[id]);
    }
	
	void buildDummyData() {
		DummyData = new GameData();
		DummyData.Init();
		// Starts the tutorial with zero coin and zero cash, whatever GameData.Init set them to.
		DummyData.Coin = DummyData.Cash = 0;
	}
    
    void buildTutorialUI() {
        uiGarden = SceneController.GetInstance().UIGarden;
        // Collects the active flower and pot bundle widgets anywhere under the garden, so each
        // step can pick them out by Group and Index.
        uiFlowers = uiGarden.transform.GetComponentsInChildren<UIBehaviour_Flower>();
        uiPotBundles = uiGarden.transform.GetComponentsInChildren<UIBehaviour_PotBundle>();
        
        dummyUITable = new Dictionary<int, IEnumerator>();
        
        dummyUITable.Add(1, tutorialUI_State1());
        dummyUITable.Add(2, tutorialUI_State2());
        dummyUITable.Add(3, tutorialUI_State3());
        dummyUITable.Add(4, tutorialUI_State4());
        dummyUITable.Add(5, tutorialUI_State5());
        dummyUITable.Add(6, tutorialUI_State6());
        dummyUITable.Add(7, tutorialUI_State7());
        dummyUITable.Add(8, tutorialUI_State8());
        dummyUITable.Add(9, tutorialUI_State9());
        dummyUITable.Add(10, tutorialUI_State10());
    }
    
    IEnumerator tutorialUI_State1() {
        // Every step starts by waiting for the end of the current frame before it touches the UI.
        yield return new WaitForEndOfFrame();
        
        System.Array.ForEach(
            uiFlowers, 
            (elem) => {
                // Integer Random.Range excludes its upper bound. Each flower therefore gets 30 to
                // 2999 seconds, shown as 1 to 49 minutes, and sprite index 0 to 2 (Invisible, Leaf
                // or LadybugAndPollen).
                elem.SetTimeInfo(Random.Range(30, 3000));
                elem.SetHarvestReady(false);
                elem.SetFlowerInfo(Random.Range(0, 3));
            }
        );
        
        System.Array.ForEach(
            uiPotBundles,
            (elem) => {
                // Bundle 0 is left unchanged. Every other bundle gets its cost from the pot row at
                // Index + 1; for example, bundle 2 reads PotData[3].
                if (elem.Index != 0) {
                    PotDataModel model = SceneController.GetInstance().LocalDB.PotData[elem.Index + 1];
                    elem.SetPotBundleInfo(true, false, model.UnlockCost);
                }
            }
        );
    }
    
    IEnumerator tutorialUI_State2() {
        yield return new WaitForEndOfFrame();
        
        System.Array.ForEach(
            uiFlowers, 
            (elem) => {
                // Only flower (group 0, index 1) gets the info popup. The popup is kept in
                // uiFlowerPop so that step 4 can destroy it.
                if (elem.Group == 0 && elem.Index == 1) {
                    uiFlowerPop = SceneController.GetInstance().ShowUI(SceneController.GetInstance().UI.FlowerPop, false).GetComponent<UIBehaviour_FlowerPop>();
                    uiFlowerPop.SetTargetFlower(elem);
                    uiFlowerPop.SetPotNumber(elem.Index, elem.Group);
                }
            }
        );
    }
    
    IEnumerator tutorialUI_State3() {
        yield return new WaitForEndOfFrame();
        // Cash is assigned, not added, so it becomes exactly 1 whatever was given before.
        DummyData.Cash = 1;
    }
    
    IEnumerator tutorialUI_State4() {
        yield return new WaitForEndOfFrame();
        DummyData.Cash = 0;
        
        System.Array.ForEach(
            uiFlowers, 
            (elem) => {
                if (elem.Group == 0 && elem.Index == 1) {
                    // Step 2 must have run first; otherwise uiFlowerPop is still null here.
                    Destroy(uiFlowerPop.gameObject);
                    // Flower (0,1) becomes ready to harvest, with zero time left and the Full
                    // sprite. The boost effect and its sound play at the flower's position.
                    elem.SetHarvestReady(true);
                    elem.SetTimeInfo(0);
                    elem.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Full);
                    
                    var controller = SceneController.GetInstance();
                    controller.ShowBoostEffect(elem.gameObject.transform.position);
                    Syderex.SoundManager.SoundManager.Instance.PlaySfxWith(controller.Sfxs.Boost);
                }
            }
        );
        
        System.Array.ForEach(
            uiPotBundles,
            (elem) => {
                if (elem.Index == 0) { 
                    elem.SetPotBundleInfo(false, true, 0);
                }
            }
        );
    }
    
    IEnumerator tutorialUI_State5() {
        yield return new WaitForEndOfFrame();
        
        System.Array.ForEach(
            uiFlowers, 
            (elem) => {
                if (elem.Group == 0 && elem.Index == 1) {
                    // The flower harvested in step 4 goes back to a random timer and the Leaf
                    // sprite, while flower (1,3) becomes ready to harvest.
                    elem.SetTimeInfo(Random.Range(30, 3000));
                    elem.SetHarvestReady(false);
                    elem.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Leaf);
                    
                    var controller = SceneController.GetInstance();
                    controller.ShowCharacterEffect(elem, "s1_normal_00_n", "voice_07");
                }
                else if (elem.Group == 1 && elem.Index == 3) {
                    elem.SetTimeInfo(0);
                    elem.SetHarvestReady(true);
                    elem.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Full);
                }
            }
        );
        
        System.Array.ForEach(
            uiPotBundles,
            (elem) => {
                if (elem.Index == 0) { 
                    elem.SetPotBundleInfo(false, false, 0);
                }
            }
        );
        
        // Coin is set to 50 here and reset to 0 in step 6.
        DummyData.Coin = 50;
    }
    
    IEnumerator tutorialUI_State6() {
        yield return new WaitForEndOfFrame();
        
        System.Array.ForEach(
            uiPotBundles,
            (elem) => {
                // Steps 6 and 7 do for bundle 1 what steps 4 and 5 did for bundle 0.
                if (elem.Index == 1) { 
                    elem.SetPotBundleInfo(false, true, 0);
                }
            }
        );
        
        DummyData.Coin = 0;
    }
    
    IEnumerator tutorialUI_State7() {
        yield return new WaitForEndOfFrame();
        
        System.Array.ForEach(
            uiFlowers, 
            (elem) => {
                if (elem.Group == 1 && elem.Index == 3) {
                    // Flower (1,3), made ready in step 5, is reset here the same way flower (0,1)
                    // was reset in step 5.
                    elem.SetTimeInfo(Random.Range(30, 3000));
                    elem.SetHarvestReady(false);
                    elem.SetFlowerInfo(UIBehaviour_Flower.FlowerStatus.Leaf);
                    
                    var controller = SceneController.GetInstance();
                    controller.ShowCharacterEffect(elem, "s1_normal_00_n", "voice_11");
                }
            }
        );
        
        System.Array.ForEach(
            uiPotBundles,
            (elem) => {
                if (elem.Index == 1) { 
                    elem.SetPotBundleInfo(false, false, 0);
                }
            }
        );
    }
    
    IEnumerator tutorialUI_State8() {
        // Steps 8 to 10 only wait one frame and change nothing.
        yield return new WaitForEndOfFrame();
    }
    
    IEnumerator tutorialUI_State9() {
        yield return new WaitForEndOfFrame();
    }
    
    IEnumerator tutorialUI_State10() {
        yield return new WaitForEndOfFrame();
    }
}
