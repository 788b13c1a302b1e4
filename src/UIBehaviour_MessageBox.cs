/*
 * Generic message box. Callers set the button handlers, their arguments, Data and CustomMessage,
 * and each enable creates a GameLogic_MessageBox and runs its Init coroutine. SetMessageBoxData
 * fills in the text and shows either the one-button or the two-button layout. Either button runs
 * its handler, if one is set, with its stored argument, then closes the box by clearing the
 * scene's IsMsgboxShown flag and destroying it.
 */
using UnityEngine;

public class UIBehaviour_MessageBox : MonoBehaviour 
{
	[System.Serializable]
	public class UIComponents
	{
		public UILabel DescText;
		public UILabel Button1Text;
		public UILabel Button2Text;
		public UILabel Button1SingleText;
		public GameObject[] ButtonGroupObject;
	}
	public UIComponents Components;

	// 各ボタンを押したときの処理を登録できる
	public delegate void OnMsgboxButtonClickedEventHandler(object args); // イベントハンドラの型
	public OnMsgboxButtonClickedEventHandler Button1EventHandler { get; set; }
	public OnMsgboxButtonClickedEventHandler Button2EventHandler { get; set; }

	// イベントハンドラへ渡す引数
	public object Button1EventHandlerArgs { get; set; }
	public object Button2EventHandlerArgs { get; set; }

	public MsgboxDataModel Data { get; set; }
	public string CustomMessage { get; set; } // メッセージにパラメーターが埋め込まれるタイプのメッセージボックスを表示するときのパラメーター
	public GameLogic_MessageBox Logic;

	void Start () 
	{
	}

	void OnEnable()
	{
		Logic = new GameLogic_MessageBox ();
		Logic.UI = this;
		StartCoroutine (Logic.Init ());
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	/// <summary>
	/// 1つ目のボタンを押したとき
	/// </summary>
	public void OnButton1Clicked()
	{
		if (Button1EventHandler != null) {
			// The handler runs before closeWindow. The box closes whether or not a handler was
			// set.
			Button1EventHandler (Button1EventHandlerArgs);
		}
		closeWindow ();
	}

	/// <summary>
	/// 2つ目のボタンを押したとき
	/// </summary>
	public void OnButton2Clicked()
	{
		if (Button2EventHandler != null) {
			Button2EventHandler (Button2EventHandlerArgs);
		}
		closeWindow ();
	}

	public void SetMessageBoxData(string desc_text, string button1_text, string button2_text, int button)
	{
		// button: 1個ボタンの場合は1、2個ボタンの場合は2
		
		Components.DescText.text = desc_text;
		// ButtonGroupObject[0] is the single-button group and [1] the two-button group. Any other
		// count changes only the description and leaves both groups as they were.
		if (button == 1) {
			Components.Button1SingleText.text = button1_text;
			Components.ButtonGroupObject [0].SetActive (true);
			Components.ButtonGroupObject [1].SetActive (false);
		} else if (button == 2) {
			Components.Button1Text.text = button1_text;
			Components.Button2Text.text = button2_text;
			Components.ButtonGroupObject [0].SetActive (false);
			Components.ButtonGroupObject [1].SetActive (true);
		}
	}

	private void closeWindow()
	{
		SceneController.GetInstance ().IsMsgboxShown = false; // これが残ったままで植栽が行われると、カメラの座標が戻らなくなる不具合が起きるので
		Destroy (gameObject);
	}
}
