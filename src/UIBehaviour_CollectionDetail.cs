/*
 * Detail view for one collection entry. Each enable creates a new GameLogic_CollectionDetail bound
 * to this view and runs its Init coroutine. SetMandrakeInfo and SetMandrakeCount push values into
 * the labels, sprites and slider. The illust button hands off to the logic, and tapping the
 * character plays a random voice.
 */
using UnityEngine;

public class UIBehaviour_CollectionDetail : MonoBehaviour
{
	/* FIELDS */
	public int ID;
    public bool IsRare;
    public bool IsSecret;
	public UIComponents Components;
	public GameLogic_CollectionDetail Logic;
	public UIAtlas[] IllrustIconImageAtlas;
    public UIBehaviour_MandrakeIcon Parent;
    
    public string[] Voices { get; set; }
	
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
		Logic = new GameLogic_CollectionDetail();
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
                // The view is destroyed inside the fade-out callback, and the scene then fades
                // back in.
                Destroy(gameObject);
				scene.SwitchScene.FadeIn();
            }
        );

	}
	
	public void OnIllrustButtonClicked() {	
		StartCoroutine(Logic.ShowOrBuyIllrust());
	}
    
    public void OnCharacterClicked() {
        var controller = SceneController.GetInstance();
		// Picks any entry of Voices, since integer Random.Range excludes the max. It strips the
		// spaces and maps the name through VoiceTable to an index into Voice. Voices must be
		// non-empty, and each stripped name must be a VoiceTable key.
		string voice = Voices[Random.Range(0, Voices.Length)];
		voice = voice.Replace(" ", string.Empty);
        Syderex.SoundManager.SoundManager.Instance.PlaySfxWith(controller.Voice[controller.VoiceTable[voice]]);
    }
	
	public void SetMandrakeInfo(string name_tag, string character_image, int value, int illust_cost, string desc, string illustrator,
	                            string illust_icon, bool illust_unlocked, string rare_grade_sprite, string progress_foreground_image, string progress_label_text) {
		Components.ValueText.text = value.ToString();
		Components.NameText.text = name_tag;
		Components.DescText.text = desc;
		Components.IllustratorText.text = illustrator;
		Components.IllustCostText.text = string.Format("x {0}", illust_cost);
		Components.CharacterImage.spriteName = character_image;
		// Rare entries show the rare icon and non-rare entries show the master grade sprite, so
		// exactly one of the two is visible.
		Components.RareIconObject.SetActive(IsRare);
        Components.MasterGradeImage.spriteName = rare_grade_sprite;
        Components.MasterGradeImage.gameObject.SetActive(!IsRare);
		Components.ProgressForegroundImage.spriteName = progress_foreground_image;
		Components.ProgressLabelText.text = progress_label_text;
		
		// The cost info objects are visible only while the illust is locked.
		System.Array.ForEach(Components.IllrustCostInfoObject, (elem) => { elem.SetActive(!illust_unlocked); });
		
		if (illust_unlocked) {
			// Unlocked illusts take their icon from atlas 1 and locked ones from atlas 0. The same
			// illust_icon name must exist in whichever atlas is chosen.
			Components.IllrustIconImage.atlas = IllrustIconImageAtlas[1];
		} else {
			Components.IllrustIconImage.atlas = IllrustIconImageAtlas[0];
		}
		
		Components.IllrustIconImage.spriteName = illust_icon;
	}

    /// <summary>
    /// When show is false, only the slider object is hidden; the count text and slider value keep
    /// their old contents.
    /// </summary>
    public void SetMandrakeCount(bool show, int count, int max, float value) {
        if (show) {
            Components.CountSlider.gameObject.SetActive(true);
	        Components.CountSlider.value = value;
            Components.CountText.text = string.Format("{0}/{1}", count, max);
        }
        else {
            Components.CountSlider.gameObject.SetActive(false);
        }
    }
	
	/* STRUCTURES */	
	[System.Serializable]
	public class UIComponents
	{
        public UILabel ValueText;
        public UILabel NameText;
        public UILabel DescText;
        public UILabel IllustratorText;
        public UILabel IllustCostText;
        public UISprite CharacterImage;
        public UILabel CountText;
        public UISlider CountSlider;
        public UISprite IllrustIconImage;
        public UISprite MasterGradeImage;
        public UISprite ProgressForegroundImage;
        public UILabel ProgressLabelText;
        public GameObject[] IllrustCostInfoObject;
        public GameObject RareIconObject;
	}
}
