/*
 * Info popup for one flower, with two action buttons. Each enable creates a GameLogic_FlowerPop
 * and runs its Update coroutine. In tutorial mode both buttons and the close button do nothing.
 * Otherwise each button asks for confirmation in a message box, and the callback acts on
 * TargetFlower's logic and destroys the popup.
 */
using UnityEngine;

public class UIBehaviour_FlowerPop : MonoBehaviour
{
	/* FIELDS */
	public UIComponents Components;
	public GameLogic_FlowerPop Logic;
    public UIBehaviour_Flower TargetFlower { get; protected set; }
	
	/* ACCESSORS */
	
	/* METHODS */
	
	/* ROUTINES */
	void Start() {
		AndroidBackKeyAction obj = gameObject.AddComponent<AndroidBackKeyAction>();
		obj.OnBackKeyPressed += 
			(args) => {
				OnCloseButtonClicked();
			};
	}
	
	void OnEnable() {
		Logic = new GameLogic_FlowerPop();
		Logic.UI = this;
		StartCoroutine(Logic.Update());
	}

	void OnDisable() {
        StopAllCoroutines();
	}
	
	public void OnButton1Clicked() {
		var scene = SceneController.GetInstance();
		
        if (scene.IsTutorialMode) {
            return;
        }
        
		scene.ShowMsgbox(5, 
			(args) => {
				TargetFlower.Logic.DoReduceGrowth();
				Destroy(gameObject);
			});					
	}
	
	public void OnButton2Clicked() {
		var scene = SceneController.GetInstance();
		
        if (scene.IsTutorialMode) {
            return;
        }
        
		scene.ShowMsgbox(6, 
			(args) => {
				TargetFlower.Logic.DoInstantHarvest();
				Destroy(gameObject);
			});		
	}
	
	public void OnCloseButtonClicked() {
        if (SceneController.GetInstance().IsTutorialMode) {
            return;
        }
    
		Destroy(this.gameObject);
	}
	
	public void SetTargetFlower(UIBehaviour_Flower target) {
		TargetFlower = target;
	}
	
	public void SetPotNumber(int index, int group) {
		var lineNumber = group + 1;
		var pivot = index + 1;
		
		if (lineNumber > 1) {
			for (int ii = 0; ii < (lineNumber - 1); ++ii) {
				pivot -= Const.kFlowerCountPerGroup[ii];
			}
		}
		
		string text = L10n.Instance.Format("lbl_flower_pop_name_tag", lineNumber, pivot);
		Components.NameText.text = text;
	}
	
	public void SetButton2Text(string text) {
		Components.Button2Text.text = text;
	}
	
	/* STRUCTURES */
	[System.Serializable]
	public class UIComponents
	{
		/* FIELDS */
		public UILabel NameText;
		public UILabel Button1Text;
		public UILabel Button2Text;
	}
}
