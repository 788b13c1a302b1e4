/*
 * Drives the scene's lifecycle and UI. Start shows the camera and loading screen and adds a Clock;
 * the scene is only fully initialised once the clock reports its first sync. Other code queues
 * message boxes, help screens, tutorials and floating character effects. Update, a coroutine, and
 * a single-instance lookup by Unity's "(Clone)" name suffix then show them. After init, three
 * coroutines spawn spiders and mini boosts on timers and skip every tick while IsTutorialMode is
 * set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syderex;
using Syderex.SoundManager;

// Baby root 場景的核心物件
public sealed class SceneController :MonoBehaviour
{
	// UI 物件群
	[System.Serializable]
	public class UIObjects
	{
		public GameObject DefaultCamera;	// 相機
		public GameObject Loading;			// 剛進來時會出現的讀取畫面
		public GameObject MessageBox;		// 訊息盒子，有兩個按鈕
		public GameObject Main;				// 動靜曼陀羅。
		public GameObject Collection;		// 曼陀羅收集圖鑑。
		public GameObject CollectionDetail;	// 曼陀羅收集圖鑑的詳情。
		public GameObject CollectionIllrust;	// 曼陀羅劇場。
		public GameObject CollectionMaster;	// 曼陀羅劇場大師登場。
		public GameObject Garden;			// 曼陀羅庭園。
		public GameObject FlowerPop;		// 彈出的曼陀羅的資訊，需要被 Garden 叫出來。
		public GameObject Option;			// 設定頁面。
		public GameObject Shop;				// 阿笠博士的雜貨屋。
		public GameObject Help;				// 曼陀羅圖鑑帳號綁定與遊戲引導。
		public GameObject Tutorial;			// 遊戲大指引過程。
		public GameObject TutorialGuide;	// 遊戲大指引的道具過場。
		public GameObject EventHelp;		// 第一次打開圖鑑顯示的sg內容。
		public GameObject HelpTop;			// 第一次打開動靜曼陀羅取得星星的sg內容。
		public GameObject SmallSpider;		// 產生蜘蛛。
		public GameObject BigSpider;		// 產生大蜘蛛。
		public GameObject MiniBoost;		// 產生 Mini Boost。
		public GameObject SwitchScene;		// 場景轉換 loading 圖示
		public GameObject CharacterEffect;	// 浮動噹噹以及收穫文字
		public GameObject TonicEffect;		// 靜噹噹閃爍效果
		public GameObject BoostEffect;		// 動噹噹閃爍效果
	}

	// Local datbase 來源物件群
	[System.Serializable]
	public class LocalDatabases
	{
		public PreferenceDataModel Preference;			// 遊戲各項設定值
		public MsgboxDataModel MsgboxData;				// 回饋畫面使用的字串資料
		public PotDataModel PotData;					// 土壤設定值
		public MandrakeDataModel MandrakeNormalData;	// 一般模式曼陀羅資料
		public MandrakeDataModel MandrakeSecretData;	// 秘湯模式曼陀羅資料
		public ShopDataModel ShopData;					// 商店資料
		public EventDataModel EventData;				// 進入曼陀羅圖鑑時出現的事件捲軸
		public TutorialDataModel TutorialData;			// 遊戲大指引過程使用
	}

	// 音效物件群
	[System.Serializable]
	public class Sfx
	{
		public AudioClip Boost;			// 搖晃曼陀羅出現 Boost 音效
		public AudioClip Tonic;			// 開啟曼陀羅出現 Tonic 音效		
		public AudioClip MiniTonic;		// 搖晃曼陀羅出現 MiniBoost 音效
		public AudioClip Buy;			// 購買道具音效
		public AudioClip Error;			// 失敗音效
		public AudioClip GetCoin;		// 取得咒語音效
		public AudioClip GetMandrake;	// 開啟曼陀羅音效
		public AudioClip GetStar;		// 取得星星音效
		public AudioClip GetSpider;		// 取得蜘蛛音效
		public AudioClip GetBigSpider;	// 取得大蜘蛛音效
		public AudioClip SpiderShown;	// 蜘蛛出現
		public AudioClip BigspiderShown;// 大蜘蛛出現
		public AudioClip SwitchScene1;	// 第一場景轉換音效
		public AudioClip SwitchScene2;	// 第二場景轉換音效
		public AudioClip Click;			// 點擊音效
	}

	public AudioClip BGM = null;					// BGM 音樂檔
	public Sfx Sfxs;								// 音效物件群
	public AudioClip[] Voice;						// 曼陀羅說話時的聲音
	public UIObjects UI = null;						// UI 物件群
	public LocalDatabases LocalDB = null;			// 本機資料
	public GameObject[] CharacterEffectPlaceHolder;	// 角色的圖 Placeholder
	private GameObject uiGarden = null;				// 曼陀羅庭園
	private GameObject uiMain = null;				// 動靜曼陀羅首頁
	private GameObject uiLoading = null;			// 讀取畫面
	/// <summary>
	/// Only this queue is created in Start, so ShowMsgbox works before the clock syncs. The
	/// character effect, event help and tutorial queues are created in init, so calls that enqueue
	/// to them need init to have run.
	/// </summary>
	private Queue<MessageBoxQueueData> msgboxQ;		// 訊息盒佇列
	private Queue<CharacterEffectInfo> characterEffectQueue;// 要播放曼陀羅浮動效果的資訊
	private Queue<EventHelpInfo> eventHelpQueue;	// KnowledgeBook 用的佇列
	private Queue<TutorialInfo> tutorialQueue;		// Tutorial 用的佇列
	/// <summary>
	/// Filled in init, with keys built from the index of each Voice clip.
	/// </summary>
	public Dictionary<string, int> VoiceTable { get; private set; }	// 曼陀羅名稱：聲音資源編號
	public Clock GameClock { get; private set; }	// 時鐘物件，加入 BabyRoot.cs 之後使用 Clock.cs 來取時間。
	/// <summary>
	/// True when any pooled character effect is playing. CharacterEffects is only allocated in
	/// init, so reading this earlier hands Array.Find a null array, which throws.
	/// </summary>
	public bool IsCharacterEffectPlaying {	// 是否正有角色撥放
		get {
			GameObject result = System.Array.Find(CharacterEffects, (GameObject elem) => { return elem.GetComponent<UIBehaviour_CharacterEffect>().IsPlaying; });
			return result == null ? false : true;
		}
	}

	// Garden UI 的遊戲物件
	public bool SetActiveGardenUI
	{
		get {
			if (uiGarden != null)
				return uiGarden.activeSelf;
			return false;
		}
		// Showing an existing garden also turns the loading screen on. A garden that does not
		// exist yet is created through ShowUI, and setting false while it is missing does nothing.
		set {
			if (uiGarden != null) {
				if (value)
					SetActiveLodingUI = true;
				uiGarden.SetActive(value);
			}
			else if (value)
				uiGarden = ShowUI(UI.Garden, false);

			// The Android plugin icon follows the requested visibility on devices only, whether or
			// not the garden object existed.
			if (Syderex.Misc.DeviceOS.IsAndroid && !Syderex.Misc.DeviceOS.IsEditor) {
				DirectTapPluginAndroid.Icon.MakeVisible(value);
			}
		}
	}

	// Main UI 的遊戲物件
	public bool SetActiveMainUI
	{
		get {
			if (uiMain != null)
				return uiMain.activeSelf;
			return false;
		}
		// Same lazy pattern as the garden: setting true creates the page once, and setting false
		// before it exists is a no-op.
		set {
			if (uiMain != null)
				uiMain.SetActive(value);
			else if (value)
				uiMain = ShowUI(UI.Main, false);
		}
	}

	// Loading UI 的遊戲物件
	public bool SetActiveLodingUI
	{
		get {
			if (uiLoading != null)
				return uiLoading.activeSelf;
			return false;
		}
		// Alpha is forced back to 1 on every set, so a panel faded out earlier shows fully opaque
		// the next time it is enabled.
		set {
			if (uiLoading != null) {
				uiLoading.SetActive(value);
				uiLoading.GetComponent<UIPanel>().alpha = 1.0f;
			}
			else if (value) {
				uiLoading = ShowUI(UI.Loading, false);
				uiLoading.GetComponent<UIPanel>().alpha = 1.0f;
			}
		}
	}

	// 是否已做初始設定工作
	public bool IsInited { get; private set; }

	// 是不是進入遊戲的大指引流程了
	public bool IsTutorialMode { get; set; }

	// 遊戲指引是否已經顯示
	public bool IsTutorialShown { get; set; }

	// 遊戲幫助 sg 是否已經顯示
	public bool IsEventHelpShown { get; set; }

	// 是否已有訊息盒正在等候顯示
	public bool IsMsgboxShown { get; set; }

	// 同時會有一堆噹噹要飛來飛去
	public GameObject[] CharacterEffects { get; private set; }

	// 場景動態更換 loading 畫面
	public UIBehaviour_SwitchScene SwitchScene { get; private set; }

	// 時鐘服務是否有成功啟動
	public bool ClockSynced { get { return GameClock != null ? GameClock.Synced : false; } }

	// 在資訊面板上附加 runtime 的資料使用
	public UIBehaviour_Garden UIGarden { get { return uiGarden.GetComponent<UIBehaviour_Garden>(); } }

	/// <summary>
	/// Args1 and Args2 are handed to the message box as the arguments for the matching button
	/// handler when the box is shown in Update.
	/// </summary>
	public class MessageBoxQueueData
	{
		public int ID;										// Message 的編號
		public UIBehaviour_MessageBox.OnMsgboxButtonClickedEventHandler Button1EventHandler;	// Message 的回傳事件
		public UIBehaviour_MessageBox.OnMsgboxButtonClickedEventHandler Button2EventHandler;	// Message 的回傳事件
		public object Args1;										// 回傳事件可用的參數
		public object Args2;										// 回傳事件可用的參數
		public string CustomMessage;								// 如果有這個值會取代掉 ID 帶出來的內容
	}
	/// <summary>
	/// OriginPosition is copied when the effect is queued, so the flight starts where the flower
	/// was at that moment even if it moves before the effect plays.
	/// </summary>
	private class CharacterEffectInfo
	{
		public UIBehaviour_Flower OriginTarget;
		public Vector3 OriginPosition;
		public string Image;
		public int VoiceIndex;
	}

	/// <summary>
	/// Update only handles Type "book" and "top_guide". Any other Type is dequeued with nothing
	/// shown while IsEventHelpShown has already been set.
	/// </summary>
	private class EventHelpInfo
	{
		public int DataID;
		public string Type;
	}

	private class TutorialInfo
	{
		public int DataID;
	}

	// =========================================================================
	// Methods
	// =========================================================================

	void Awake()
	{
		// Raises Unity's frame-rate cap before any other setup runs.
		Application.targetFrameRate = 300;
	}

	// Use this for initialization
	void Start ()
	{
		// Stays false until onClockSyncCompleted runs init, which is what tells a first sync apart
		// from later resyncs.
		IsInited = false;

		// 在 Root 掛畫面，畫面行為都交給 UI 自行處理
		ShowUI(UI.DefaultCamera, false);
		// The loading screen is kept in uiLoading so the sync callbacks can hide it through
		// SetActiveLodingUI.
		uiLoading = ShowUI(UI.Loading, false);

		// 訊息窗靜態常數
		msgboxQ = new Queue<MessageBoxQueueData>();

		// Clock 物件
		GameClock = gameObject.AddComponent<Clock>();

		// 等待同步時間完成之後才做後續遊戲初始化的動作
		GameClock.OnSyncCompleted += new Clock.OnSyncCompletedHandler(onClockSyncCompleted);
		// On sync failure the game is never initialised; the player only gets a message box whose
		// button quits.
		GameClock.OnSyncError += new Clock.OnSyncErrorHandler(onClockSyncError);
		GameClock.OnTikTok += new Clock.OnTikTokHandler(onClockTikTok);
	}

	// Update is called once per frame
	void Update ()
	{
		// 如果有訊息在佇列中等要顯示
		if (msgboxQ != null && msgboxQ.Count > 0) {
			// At most one message box is dequeued per frame. Earlier boxes are not waited for, so
			// several can be on screen at once.
			MessageBoxQueueData queue_data = msgboxQ.Dequeue();

			// Duplication is allowed here, so each queued message gets its own instance instead of
			// reusing an open box.
			GameObject target = ShowUI(UI.MessageBox, true);
			UIBehaviour_MessageBox msgbox = target.GetComponent<UIBehaviour_MessageBox>();
			// The ID indexes MsgboxData. CustomMessage is passed along as well, and when set it
			// replaces the text for that ID.
			msgbox.Data = LocalDB.MsgboxData[queue_data.ID];
			msgbox.CustomMessage = queue_data.CustomMessage;
			msgbox.Button1EventHandler = queue_data.Button1EventHandler;
			msgbox.Button2EventHandler = queue_data.Button2EventHandler;
			msgbox.Button1EventHandlerArgs = queue_data.Args1;
			msgbox.Button2EventHandlerArgs = queue_data.Args2;
		}

		// Only one help screen is shown at a time. The flag is set here and must be cleared
		// elsewhere before the next queued entry is taken.
		if (eventHelpQueue != null && eventHelpQueue.Count > 0 && !IsEventHelpShown) {
			IsEventHelpShown = true;

			EventHelpInfo data = eventHelpQueue.Dequeue();
			if (data.Type == "book") {
				GameObject target = ShowUI(UI.EventHelp, false);
				UIBehaviour_EventHelp t = target.GetComponent<UIBehaviour_EventHelp>();
				t.DataID = data.DataID;
			}
			else if (data.Type == "top_guide") {
				GameObject target = ShowUI(UI.HelpTop, false);
				UIBehaviour_HelpTop t = target.GetComponent<UIBehaviour_HelpTop>();
				t.DataID = data.DataID;
			}
		}

		// Same gating as event help, using IsTutorialShown. One step is taken from the queue and
		// the flag blocks the rest.
		if (tutorialQueue != null && tutorialQueue.Count > 0 && !IsTutorialShown) {
			IsTutorialShown = true;
		
			TutorialInfo data = tutorialQueue.Dequeue();

			// 遊戲步驟要求使用者點擊。
			GameObject target_guide = ShowUI(UI.TutorialGuide, true);
			// The guide is created hidden. The tutorial holds a reference to it, and the guide
			// holds one back, so either can reach the other.
			UIBehaviour_TutorialGuide wait_for_click = target_guide.GetComponent<UIBehaviour_TutorialGuide>();
			wait_for_click.gameObject.SetActive(false);

			// 遊戲步驟需要完成
			GameObject target_tutorial = ShowUI(UI.Tutorial, true);
			UIBehaviour_Tutorial wait_for_tutorial = target_tutorial.GetComponent<UIBehaviour_Tutorial>();
			wait_for_tutorial.DataID = data.DataID;	// Tutorial DataID
			wait_for_tutorial.GuideUI = wait_for_click;	// Guide 要求使用者
			wait_for_click.TutorialUI = wait_for_tutorial;	// Tutorial 要求使用者
		}
	}

	void OnDisable()
	{
		// Stops the effect and spawn loops started in init.
		StopAllCoroutines();
	}
	
	/// <summary>
	/// On resume the clock is forced to resync. Its completion callback then only hides the loading
	/// screen, because IsInited is already true.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		// 從睡眠中回來了
		if (!paused && GameClock != null)
			GameClock.ForceSync();
	}

	/// <summary>
	/// Scene 的靜態建構子
	/// </summary>
	public static SceneController GetInstance()
	{
		// Looks up the controller by its tag, so the scene object must carry the "SceneController"
		// tag or callers get null.
		GameObject scene = GameObject.FindGameObjectWithTag("SceneController");
		if (scene != null)
		{
			return scene.GetComponent<SceneController>();
		}
		Debug.Log("SceneController not found.");
		return null;
	}

	/// <summary>
	/// 檢查 UI 是否存在且正在顯示
	/// </summary>
	/// <param name="target">UI 物件</param>
	/// <returns>是否顯示中</returns>
	public static bool IsUIActive(GameObject target)
	{
		// Relies on Unity naming instantiated copies "<prefab name>(Clone)", so only objects
		// created from the prefab through ShowUI-style instantiation are found.
		GameObject result = GameObject.Find(string.Format("{0}(Clone)", target.name));
		if (result == null)
			return false;
		return result.activeSelf;
	}

	/// <summary>
	/// 初始化遊戲
	/// </summary>
	private void init()
	{
		// 標記 init 已經做完了
		IsInited = true;

		// 語系
		Syderex.Singleton<L10n>.Instance.Init();

		// 遊戲資料庫
		Syderex.Singleton<GameDataManager>.Instance.Init();

		// The IAP check runs only on an Android device, not in the editor. The callback methods
		// are passed by name with this object's name, so renaming them or the object breaks the
		// link.
		if (Syderex.Misc.DeviceOS.IsAndroid && !Syderex.Misc.DeviceOS.IsEditor) {
			Debug.Log("Init IAP Module...");
			script_lib_IAP.ConsumeAllItems(gameObject.name, "Callback_IAPConsumeWithItems", "Callback_IAPConsumeWithNoItem", Const.kIAPSUKStrings);
		}

		// 先產生首頁
		uiMain = ShowUI(UI.Main, false);

		// 再產生場景轉換物件
		SwitchScene = ShowUI(UI.SwitchScene, false).GetComponent<UIBehaviour_SwitchScene>();

		// 最後產生 出花 物件
		uiGarden = ShowUI(UI.Garden, false);

		// A fixed pool of Const.kMaxCharacterEffectCount effect objects, created once.
		// playCharacterEffect reuses whichever one is idle.
		CharacterEffects = new GameObject[Const.kMaxCharacterEffectCount];
		for (int i = 0; i < Const.kMaxCharacterEffectCount; i++) {
			CharacterEffects [i] = Instantiate (UI.CharacterEffect) as GameObject;
		}

		// 加入支付系統
		gameObject.AddComponent<PaymentManager>();

		// 將曼陀羅的音效名稱附加到陣列編號
		VoiceTable = new Dictionary<string, int>();
		// Maps "voice_01" to index 0, "voice_02" to 1, and so on. With three clips the keys are
		// voice_01 to voice_03, and ShowCharacterEffect looks names up here.
		for (int i = 0; i < Voice.Length; i++)
			VoiceTable.Add(string.Format("voice_{0:D2}", i + 1), i);

		// 取得音效偏好設定
		bool _sound = Syderex.Storage.Load("set_sound", true);
		// Sound is all-or-nothing: the stored flag (default true) gives volume 1.0 for both BGM
		// and SFX, otherwise 0.0.
		float _volume = _sound ? 1.0f : 0.0f;
		SoundManager.Instance.SetBgmVolumn(_volume);
		SoundManager.Instance.SetSfxVolumn(_volume);

		// 遊戲初始化完成，可以播放 BGM 了
		SoundManager.Instance.PlayBgmWith(BGM);

		// 教學內容
		tutorialQueue = new Queue<TutorialInfo>();

		// 教學任務管理
		TutorialManager manager = gameObject.AddComponent<TutorialManager>();
		// The tutorial queue is created just above because the manager's Init may call
		// ShowTutorial right away.
		manager.Init();

		// 曼陀羅浮動效果佇列
		characterEffectQueue = new Queue<CharacterEffectInfo>();
		eventHelpQueue = new Queue<EventHelpInfo>();

		// 開始自動處理浮動過程效果
		StartCoroutine(playCharacterEffect());
		// All three spawners start here and run for the life of the component. Each waits one
		// frame, then loops on its own Preference interval.
		StartCoroutine(spawnBigSpider());
		StartCoroutine(spawnSmallSpider());
		StartCoroutine(spawnMiniBoost());

		// 本機版 Android 噹噹的位置
		List<GameObject> tlist = new List<GameObject>();
		// The placeholder prefabs are replaced by scene instances, so playCharacterEffect later
		// checks the activeSelf of these copies, not of the prefabs.
		System.Array.ForEach(CharacterEffectPlaceHolder, (GameObject elem) => {
			tlist.Add(Instantiate(elem) as GameObject);
		});
		CharacterEffectPlaceHolder = tlist.ToArray();

		if (Syderex.Misc.DeviceOS.IsAndroid && !Syderex.Misc.DeviceOS.IsEditor) {
			// The icon is shown on an Android device only when the stored "set_tutorial" flag is
			// true.
			if (Syderex.Storage.Load("set_tutorial", false)) {
				(new DirectTapPluginAndroid.Icon()).SetIconPosition("'top'").SetIconNumber(7).Show();
			}
		}
	}

	/// <summary>
	/// 顯示遊戲的 UI。
	/// </summary>
	/// <param name="target">UI 物件</param>
	/// <param name="allow_duplaction">是否允許重複產生，預設為否</param>
	/// <returns>UI 物件</returns>
	public GameObject ShowUI(GameObject target, bool allow_duplaction = false)
	{
		// 重複產生
		if (allow_duplaction)
			return Instantiate(target) as GameObject;

		// 僅能有一份
		GameObject result = GameObject.Find(string.Format("{0}(Clone)", target.name));
		// Finding an existing "(Clone)" object returns it as is, without reactivating it. Callers
		// that need it visible must call SetActive themselves.
		if (result == null) {
			result = Instantiate(target) as GameObject;
		}

		return result;
	}

	/// <summary>
	/// 隱藏遊戲的 UI。
	/// </summary>
	/// <param name="target">UI 物件</param>
	public void HideUI(GameObject target)
	{
		// 僅能有一份
		GameObject result = GameObject.Find(string.Format("{0}(Clone)", target.name));
		// Only the first object found with the clone name is destroyed, so with duplicates allowed
		// others may remain.
		if (result != null)
			Destroy(result);
	}

	/// <summary>
	/// 顯示曼陀羅的浮動
	/// </summary>
	/// <param name="origin">出發地</param>
	/// <param name="image">角色圖片</param>
	/// <param name="voice_name">聲音名稱</param>
	public void ShowCharacterEffect(UIBehaviour_Flower origin, string image, string voice_name)
	{
		// VoiceTable throws KeyNotFoundException for an unknown voice_name, and both this queue
		// and the table exist only after init.
		characterEffectQueue.Enqueue(new CharacterEffectInfo() {
			OriginTarget = origin,
			OriginPosition = origin.transform.position,
			Image = image,
			VoiceIndex = VoiceTable[voice_name],
		});
	}

	/// <summary>
	/// 顯示 Boost 效果
	/// </summary>
	/// <param name="origin_position">噹噹的起始位置</param>
	public void ShowBoostEffect(Vector3 origin_position)
	{
		Instantiate(UI.BoostEffect, origin_position, new Quaternion(0, 0, 0, 0));
	}

	/// <summary>
	/// 顯示 Tonic 效果
	/// </summary>
	/// <param name="origin_position">噹噹的起始位置</param>
	public void ShowTonicEffect(Vector3 origin_position)
	{
		Instantiate(UI.TonicEffect, origin_position, new Quaternion(0, 0, 0, 0));
	}

	/// <summary>
	/// 產生在螢幕上出現的蜘蛛和特殊蜘蛛
	/// </summary>
	public void ShowBigSpider()
	{
		// 不重複產生
		GameObject result = GameObject.Find(string.Format("{0}(Clone)", UI.BigSpider.name));
		if (result == null) {
			Syderex.SoundManager.SoundManager.Instance.PlaySfxWith(Sfxs.BigspiderShown, -1);
			// Spawns at a random point within ±300 on x and y, and only when no big spider clone
			// is present, so at most one exists at a time.
			Instantiate(UI.BigSpider, new Vector3(Random.Range(-300.0f, 300.0f), Random.Range(-300.0f, 300.0f), 0.0f), new Quaternion());
		}
	}

	public void ShowSmallSpider()
	{
		// 不重複產生
		GameObject result = GameObject.Find(string.Format("{0}(Clone)", UI.SmallSpider.name));
		if (result == null) {
			Syderex.SoundManager.SoundManager.Instance.PlaySfxWith(Sfxs.SpiderShown, -1);
			Instantiate(UI.SmallSpider, new Vector3(Random.Range(-300.0f, 300.0f), Random.Range(-300.0f, 300.0f), 0.0f), new Quaternion());
		}
	}

	public void ShowMiniBoost()
	{
		// 不重複產生
		GameObject result = GameObject.Find(string.Format("{0}(Clone)", UI.MiniBoost.name));
		if (result == null) {
			// Only garden flowers whose GetTotalSeconds is above 1 qualify. With no such flower,
			// nothing spawns this tick.
			UIBehaviour_Flower[] flower = uiGarden.transform.GetComponentsInChildren<UIBehaviour_Flower>();
			List<UIBehaviour_Flower> targets = new List<UIBehaviour_Flower>();
			System.Array.ForEach(flower, (UIBehaviour_Flower elem) => {
				if (elem.GetTotalSeconds() > 1)
					targets.Add(elem);
			});

			// 取得亂數曼陀羅
			UIBehaviour_Flower target_flower = null;
			if (targets.Count > 0) {
				// The integer Random.Range excludes its upper bound, so with 4 candidates the
				// index is 0 to 3.
				target_flower = targets[Random.Range(0, targets.Count)];
			}
			
			if (target_flower != null) {
				Vector3 target_position = target_flower.transform.position;
				GameObject _target = Instantiate(UI.MiniBoost, target_position, new Quaternion()) as GameObject;
				UIBehaviour_BoostMini _boost = _target.GetComponent<UIBehaviour_BoostMini>();
				// The mini boost is placed at the chosen flower's position and given that flower
				// as its Parent.
				_boost.Parent = target_flower;
			}
		}
	}

	/// <summary>
	/// 顯示訊息
	/// </summary>
	/// <param name="id">編號</param>
	public void ShowMsgbox(int id, string custom_message = null)
	{
		MessageBoxQueueData queue_data = new MessageBoxQueueData();
		queue_data.ID = id;
		queue_data.CustomMessage = custom_message;
		// Nothing is shown here; Update dequeues and displays the box on a later frame.
		msgboxQ.Enqueue(queue_data);
	}

	public void ShowMsgbox(int id, UIBehaviour_MessageBox.OnMsgboxButtonClickedEventHandler button1_event, UIBehaviour_MessageBox.OnMsgboxButtonClickedEventHandler button2_event = null, string custom_message = null)
	{
		MessageBoxQueueData queue_data = new MessageBoxQueueData();
		queue_data.ID = id;
		queue_data.Button1EventHandler = button1_event;
		queue_data.Button2EventHandler = button2_event;
		queue_data.CustomMessage = custom_message;
		msgboxQ.Enqueue(queue_data);
	}

	/// <summary>
	/// 顯示訊息，
	/// </summary>
	/// <param name="id"></param>
	/// <param name="button1_event"></param>
	/// <param name="button2_event"></param>
	/// <param name="args1"></param>
	/// <param name="args2"></param>
	/// <param name="custom_message"></param>
	public void ShowMsgbox(int id, UIBehaviour_MessageBox.OnMsgboxButtonClickedEventHandler button1_event, UIBehaviour_MessageBox.OnMsgboxButtonClickedEventHandler button2_event, object args1, object args2, string custom_message = null)
	{
		// Use this overload when the button handlers need an argument. The other overloads leave
		// Args1 and Args2 null.
		MessageBoxQueueData queue_data = new MessageBoxQueueData();
		queue_data.ID = id;
		queue_data.Button1EventHandler = button1_event;
		queue_data.Button2EventHandler = button2_event;
		queue_data.Args1 = args1;
		queue_data.Args2 = args2;
		queue_data.CustomMessage = custom_message;
		msgboxQ.Enqueue(queue_data);
	}

	public void ShowEventHelp(int id, string type)
	{
		bool exist_data = false;
		// Duplicates are checked by DataID against entries still waiting in the queue only. An ID
		// already dequeued can be queued again, and Type is not compared.
		System.Array.ForEach(eventHelpQueue.ToArray(), (EventHelpInfo elem) => {
			if (elem.DataID == id)
				exist_data = true;
		});
		if (!exist_data) {
			eventHelpQueue.Enqueue(new EventHelpInfo() { DataID = id, Type = type });
		}
	}

	/// <summary>
	/// 顯示 Tutorial
	/// </summary>
	public void ShowTutorial(int id)
	{
		// No duplicate check, so the same tutorial ID queued twice is shown twice.
		tutorialQueue.Enqueue(new TutorialInfo() { DataID = id });
	}

	// 因為取到時間之後才能 full initialize 遊戲，所以在此增加 callback function 跟 timeout function

	/// <summary>
	/// 當 Clock.cs 同步時間完成之後，進行遊戲初始化
	/// </summary>
	void onClockSyncCompleted()
	{
		// A resync after init only hides the loading screen. init runs on the first successful
		// sync alone.
		if (IsInited) {
			// Game has inited, try to update current clock
			SetActiveLodingUI = false;
		} else {
			// Game not inited, try to init game
			SetActiveLodingUI = false;
			// init sets IsInited first, so a sync completing again does not rebuild the UI or
			// restart the coroutines.
			init();
		}
	}

	/// <summary>
	/// 當 Clock.cs Timeout
	/// </summary>
	void onClockSyncError()
	{
		SetActiveLodingUI = false;
		// Message 11 is shown with a single handler that quits the application, so a failed sync
		// leaves no way into the game.
		ShowMsgbox(11, (object args) => {
			Application.Quit();
		}, null);
	}

	/// <summary>
	/// Clock.cs Sync 
	/// </summary>
	void onClockTikTok()
	{
	}

	/// <summary>
	/// 播放噹噹飛出去的效果
	/// </summary>
	/// <returns>The character effect.</returns>
	IEnumerator playCharacterEffect() {
		// Waiting for the end of the first frame lets the objects created in init finish setting
		// up before the loop reads them.
		yield return new WaitForEndOfFrame();

		while (true) {
			// Checks the queue ten times a second.
			yield return new WaitForSeconds(0.1f);

			// 噹噹數量不為 0
			if (characterEffectQueue.Count > 0) {
				// 找出 Placeholder
				GameObject place_holder = System.Array.Find(CharacterEffectPlaceHolder, (GameObject elem) => { return elem.activeSelf; });
				// An effect is taken from the queue only when an active placeholder and an idle
				// effect both exist; otherwise it waits for a later tick.
				if (place_holder == null)
					continue;

				// 找到沒有正在播放動畫的噹噹
				GameObject target = System.Array.Find(CharacterEffects, (GameObject elem) => { return !elem.GetComponent<UIBehaviour_CharacterEffect>().IsPlaying; });
				if (target == null)
					continue;

				// The first active placeholder found is the destination each time, so effects only
				// target another placeholder once that one becomes inactive.
				CharacterEffectInfo info = characterEffectQueue.Dequeue();
				UIBehaviour_CharacterEffect effect_target = target.GetComponent<UIBehaviour_CharacterEffect>();
				effect_target.PlaceHolder = place_holder;
				effect_target.SetPositions(info.OriginPosition, place_holder.transform.position);
				effect_target.Voice = Voice[info.VoiceIndex];
				effect_target.SetCharacter(info.Image);
				effect_target.Play();
				// The originating flower is replanted when its effect starts playing, not when the
				// effect is queued.
				info.OriginTarget.Logic.DoPlantNew();
			}
		}
	}

	/// <summary>
	/// 根據設定值來決定何時要揮出大蜘蛛
	/// </summary>
	/// <returns>The big spider.</returns>
	IEnumerator spawnBigSpider() {
		yield return new WaitForEndOfFrame();

		while (true) {
			// The interval is reread from Preference on every pass, so changing SpiderBig takes
			// effect on the next wait.
			yield return new WaitForSeconds(LocalDB.Preference.SpiderBig);
			if (IsTutorialMode) {
				continue;
			}

			int prob = Random.Range(0, 100);
			// Random.Range(0, 100) yields 0 to 99, and 50 to 99 pass, so each tick that is not in
			// tutorial mode has a 50% chance.
			if (prob > 49) {
				ShowBigSpider();
			}
		}
	}

	/// <summary>
	/// 根據設定值來決定何時要揮出小蜘蛛
	/// </summary>
	/// <returns>The spider.</returns>
	IEnumerator spawnSmallSpider() {
		yield return new WaitForEndOfFrame();

		while (true) {
			// Same timing and 50% roll as the big spider, using the SpiderSmall interval.
			yield return new WaitForSeconds(LocalDB.Preference.SpiderSmall);
			if (IsTutorialMode) {
				continue;
			}

			int prob = Random.Range(0, 100);
			if (prob > 49) {
				ShowSmallSpider();
			}
		}
	}

	/// <summary>
	/// 根據設定值來決定何時要揮出出現速度比較慢的 Boost
	/// </summary>
	/// <returns>The mini boost.</returns>
	IEnumerator spawnMiniBoost() {
		yield return new WaitForEndOfFrame();

		while (true) {
			// Same 50% roll per tick, using GrowthMiniSupplementSpawn as the interval.
			yield return new WaitForSeconds(LocalDB.Preference.GrowthMiniSupplementSpawn);
			if (IsTutorialMode) {
				continue;
			}

			int prob = Random.Range(0, 100);
			if (prob > 49) {
				ShowMiniBoost();
			}
		}
	}

	/// <summary>
	/// Called by name from the IAP consume request in init when there are no items to consume.
	/// </summary>
	public void Callback_IAPConsumeWithNoItem(string args)
	{
		Debug.Log("IAP Inited.");
	}

	/// <summary>
	/// 確認 IAP 道具取得之後的處理流程
	/// </summary>
	/// <param name="args">Args.</param>
	public void Callback_IAPConsumeWithItems(string args)
	{
		// Called by name from the same request when items were consumed, and only logs the
		// payload.
		Debug.Log(string.Format("IAP Consume targets:{0}", args));
	}
}
