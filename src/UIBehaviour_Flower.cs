/*
 * Widget for one flower pot, identified by Group and Index. Each enable creates a new
 * GameLogic_Flower bound to this widget and runs its Init coroutine. Both the logic and the
 * tutorial drive the display through SetFlowerInfo, SetTimeInfo and SetHarvestReady. The seconds
 * last passed to SetTimeInfo are kept for UIBehaviour_BoostMini, which removes itself when they
 * reach zero.
 */
using UnityEngine;
using System;

public class UIBehaviour_Flower : MonoBehaviour
{
	/* FIELDS */
	public int Index;
	public int Group;
	public UIComponents Components;
	public GameLogic_Flower Logic;

	private int totalSeconds;
	
	/* ACCESSORS */
	
	/* METHODS */
	
	/* ROUTINES */
	void Start() {
		
	}

	void OnEnable() {
		Logic = new GameLogic_Flower();
		Logic.UI = this;
		StartCoroutine(Logic.Init());
	}
	
	void OnDisable () {
		StopAllCoroutines();
	}
	
	public void OnFlowerClicked() {
		// Clicks on a locked pot do nothing. A pot that is ready is harvested at once; any other
		// pot opens the info popup for itself.
		if (Logic.IsUnlocked == false) {
			return;
		}
		
		if (Logic.IsHarvestReady) {
			// 자동 수확
			Logic.DoHarvest();
		}
		else {
			// 정보 팝업
			var flowerPop = SceneController.GetInstance().ShowUI(SceneController.GetInstance().UI.FlowerPop).GetComponent<UIBehaviour_FlowerPop>();
			flowerPop.SetTargetFlower(this);
			flowerPop.SetPotNumber(Index, Group);
		}
	}
    
    
    public int GetTotalSeconds() {
        return totalSeconds;
    }
        
	public void SetFlowerInfo(int flower_index) {
		Components.FlowerImage.spriteName = Const.kFlowerSprites[flower_index];
	}

	public void SetFlowerInfo(FlowerStatus status) {
		// The enum order is the sprite index: Invisible 0, Leaf 1, LadybugAndPollen 2, Bee 3, Full
		// 4.
		SetFlowerInfo((int)status);
	}
	
	public void SetTimeInfo(int total_seconds) {
		totalSeconds = total_seconds;
		
		// Zero hides both the timer icon and the timer text.
		if (total_seconds == 0) {
			Components.TimeImage.gameObject.SetActive(false);
			Components.TimeText.gameObject.SetActive(false);
		}
		else {
			Components.TimeImage.gameObject.SetActive(true);
			Components.TimeText.gameObject.SetActive(true);

			var total_minutes = total_seconds / 60;
			
			// Less than a minute still shows 1. For example, 45 seconds gives 0 minutes, which is
			// raised to 1.
			if (total_minutes == 0) {
				total_minutes = 1;
			}

			var hours = total_minutes / 60;
			var minutes = total_minutes % 60;

			string minuteIcon, hourIcon;

			// Locales not listed use the same sprites as koKR.
			switch (L10n.Instance.CurrentLocale) {
			case LocaleDataModel.LocaleCodeTraits.koKR:
				minuteIcon = Const.kTimeSprites[0];
				hourIcon = Const.kTimeSprites[1];
				break;
			case LocaleDataModel.LocaleCodeTraits.enUS:
				minuteIcon = Const.kTimeSprites_enUS[0];
				hourIcon = Const.kTimeSprites_enUS[1];
				break;
			case LocaleDataModel.LocaleCodeTraits.jaJP:
				minuteIcon = Const.kTimeSprites_jaJP[0];
				hourIcon = Const.kTimeSprites_jaJP[1];
				break;
			default:
				minuteIcon = Const.kTimeSprites[0];
				hourIcon = Const.kTimeSprites[1];
				break;
			}
			
			// Only one unit is shown. 7200 seconds is 120 minutes, so it shows 2 with the hour
			// icon and drops the leftover minutes. 3000 seconds shows 50 with the minute icon.
			if (hours > 0) {
				Components.TimeImage.spriteName = hourIcon;
				Components.TimeText.text = hours.ToString();
			}
			else {
				Components.TimeImage.spriteName = minuteIcon;
				Components.TimeText.text = minutes.ToString();
			}
		}
	}
	
	public void SetHarvestReady(bool flag) {
		// The completion effect and the flower sprite are toggled opposite ways, so only one of
		// them is visible.
		Components.CompleteEffectObject.SetActive(flag);
		Components.FlowerImage.gameObject.SetActive(!flag);
	}

	
	public void UpdateNow() {
		Logic.UpdateInfo();
	}
	
	/* STRUCTURES */
	public enum FlowerStatus { Invisible, Leaf, LadybugAndPollen, Bee, Full }

	[System.Serializable]
	public class UIComponents
	{
		public UISprite FlowerImage;
		public UISprite TimeImage;
		public UILabel TimeText;
		public GameObject CompleteEffectObject;
	}
}
