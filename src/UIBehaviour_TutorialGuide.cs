using UnityEngine;

/// <summary>
/// The spot the player taps to finish a tutorial step that uses a guide.
/// </summary>
public class UIBehaviour_TutorialGuide : MonoBehaviour
{
	public UIBehaviour_Tutorial TutorialUI { get; set; }

	public void OnGuideClicked() {
		TutorialUI.EndStep();
	}
}
