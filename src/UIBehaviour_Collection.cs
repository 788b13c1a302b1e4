/*
 * Controls the collection screen. Each enable creates a new GameLogic_Collection that points back
 * at this UI, and runs its Init coroutine. SetCountText fills the three count labels and decides
 * whether the master panel can open. Closing fades out, turns the loading and garden UI back on,
 * and destroys the screen.
 */
using UnityEngine;

public class UIBehaviour_Collection : MonoBehaviour
{
	/* FIELDS */
	public UIComponents Components;
	public GameLogic_Collection Logic;
    private bool isMasterPanelUnlocked;
	
	/* ACCESSORS */	

	/* METHODS */	

	/* ROUTINES */
	void Start() {
		// The Android back key does the same as the close button.
		AndroidBackKeyAction obj = gameObject.AddComponent<AndroidBackKeyAction>();
		obj.OnBackKeyPressed += 
			(args) => {
				OnCloseButtonClicked();
			};
	}

	void OnEnable() {
		Logic = new GameLogic_Collection();
		Logic.UI = this;
		StartCoroutine(Logic.Init());
    }
	
	void OnDisable () {
		StopAllCoroutines();
	}

	public void OnCloseButtonClicked() {
		var scene = SceneController.GetInstance();
        scene.SwitchScene.FadeOut(
            () => {
                scene.SetActiveLodingUI = true;
                scene.SetActiveGardenUI = true;
                
                Destroy(gameObject);
            }
        );
	}
    
    public void OnClickMasterPanel() {
		var scene = SceneController.GetInstance();
		
        // When the panel is locked, event help 10 is shown instead, but only if no event help is
        // already up. UIBehaviour_EventHelp clears that flag when it is disabled.
        if (isMasterPanelUnlocked) {
            Syderex.SoundManager.SoundManager.Instance.PlaySfxWith(scene.Sfxs.SwitchScene2);

            scene.SwitchScene.FadeOut(
                () => {
                    scene.SetActiveMainUI = false;
                    scene.ShowUI(scene.UI.CollectionMaster);
                    scene.SwitchScene.FadeIn();
                }
            );
        }
        else if (scene.IsEventHelpShown == false) {
            scene.ShowEventHelp(10, "top_guide");
        }
    }
    
    public void SetCountText(int normal, int secret, int master) {
        // The normal and secret totals are each twice their per-kind maximum. The master total is
        // the sum of both maximums.
        Components.NormalCountText.text = string.Format("{0}/{1}", normal, Const.kMaxMandrakeCount * 2);
        Components.SecretCountText.text = string.Format("{0}/{1}", secret, Const.kMaxSecretMandrakeCount * 2);
        Components.MasterCountText.text = string.Format("{0}/{1}", master, Const.kMaxMandrakeCount + Const.kMaxSecretMandrakeCount);
        // Any master count above zero unlocks the panel.
        isMasterPanelUnlocked = (master > 0) ? true : false;
    }
	
	/* STRUCTURES */	
	[System.Serializable]
	public class UIComponents
	{
		public UILabel NormalCountText;
		public UILabel SecretCountText;
		public UILabel MasterCountText;
	}
}
