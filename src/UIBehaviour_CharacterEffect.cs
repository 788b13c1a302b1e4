/*
 * Plays a character pop-up driven by a PlayMaker state machine, then puts it back at
 * ParkingPosition. Play hides PlaceHolder, sends onShow and plays Voice. Update polls the FSM's
 * is_finished flag; once the flag is set, Update parks the object, clears the flag and shows
 * PlaceHolder again.
 */
using UnityEngine;

public class UIBehaviour_CharacterEffect : MonoBehaviour
{
	/* FIELDS */
	public UIComponents Components;
	public Vector3 ParkingPosition;
	
	/* ACCESSORS */
	public PlayMakerFSM FSM { get { return gameObject.GetComponent<PlayMakerFSM>(); } }
	public bool IsPlaying { get; protected set; }
	public GameObject PlaceHolder { get; set; }
	public AudioClip Voice { get; set; }
	
	/* METHODS */
	
	/* ROUTINES */
	void Start() {
		
	}
	
	void Update() {
		if (IsPlaying) {
			if (FSM.FsmVariables.GetFsmBool("is_finished").Value == true) {
				IsPlaying = false;
				this.transform.position = ParkingPosition;
				FSM.FsmVariables.GetFsmBool("is_finished").Value = false;
				PlaceHolder.SetActive(true);
			}
		}
	}
	
	void OnEnable() {
		// Every enable resets the object to parked and idle, so a run cut off by disabling does
		// not resume.
		this.transform.position = ParkingPosition;
		IsPlaying = false;
		FSM.FsmVariables.GetFsmBool("is_finished").Value = false;
	}
	
	/// <summary>
	/// Stores the start and end points in the FSM's variables. Set them before calling Play.
	/// </summary>
	public void SetPositions(Vector3 start, Vector3 end) {
		FSM.FsmVariables.GetFsmVector3("pos_start").Value = start;
		FSM.FsmVariables.GetFsmVector3("pos_end").Value = end;
	}
	
	public void SetCharacter(string image) {
		Components.Character.spriteName = image;
	}
	
	/// <summary>
	/// The finished flag is cleared before onShow is sent, so a leftover true value does not end
	/// the new run at once.
	/// </summary>
	public void Play() {
		IsPlaying = true;
		PlaceHolder.SetActive(false);
		FSM.FsmVariables.GetFsmBool("is_finished").Value = false;
		FSM.SendEvent("onShow");
		Syderex.SoundManager.SoundManager.Instance.PlaySfxWith(Voice);
	}
	
	/* STRUCTURES */
	[System.Serializable]
	public class UIComponents
	{
		public UISprite Character;		
	}
}
