// Stand-in for the game's two Unity scenes: scene_01_title (title, fade, loading panel, language window) and
// scene_02_game (the SceneController object with its clips, tables and UI prefabs). Art and sounds are named blanks.
using System.Linq;
using System.Reflection;
using Syderex.DataModel;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public const string TitleScene = "scene_01_title", GameScene = "scene_02_game";

		public static void Register() {
			Host.RegisterScene(TitleScene, BuildTitle);
			Host.RegisterScene(GameScene, BuildGame);
		}

		static void BuildTitle() {
			UIBehaviour_Title title = new GameObject("Title").AddComponent<UIBehaviour_Title>();
			GameObject go = title.gameObject;
			title.Components = new UIBehaviour_Title.UIComponents {
				SwitchScene = Fade(Child(go, "SwitchScene")),
				BackgroundImage = Button(Sprite(go, "Background", "title_background"), title, "OnTitleClicked"),
				Loading = Panel(Child(go, "Loading"), 0).gameObject,
			};
			if (!PlayerPrefs.HasKey("set_language")) {
				UIBehaviour_Language language = new GameObject("Language").AddComponent<UIBehaviour_Language>();
				Buttons(language.gameObject, language, "Korean:OnClickKoreanButton", "English:OnClickEnglishButton", "Japanese:OnClickJapaneseButton");
			}
		}

		// The scene controller reads its fields from Start on, so they are filled right after AddComponent.
		static void BuildGame() {
			SceneController scene = new GameObject("SceneController") { tag = "SceneController" }.AddComponent<SceneController>();
			scene.BGM = new AudioClip("bgm_garden");
			scene.Sfxs = new SceneController.Sfx();
			foreach (FieldInfo f in typeof(SceneController.Sfx).GetFields())
				f.SetValue(scene.Sfxs, new AudioClip("sfx_" + f.Name));
			scene.Voice = Enumerable.Range(1, 12).Select(i => new AudioClip(string.Format("voice_{0:D2}", i))).ToArray();
			scene.LocalDB = new SceneController.LocalDatabases {
				Preference = Table<PreferenceDataModel>("Preference"),
				MsgboxData = Table<MsgboxDataModel>("Msgbox"),
				PotData = Table<PotDataModel>("Pot"),
				MandrakeNormalData = Table<MandrakeDataModel>("Mandrakes"),
				MandrakeSecretData = Table<MandrakeDataModel>("SecretMandrakes"),
				ShopData = Table<ShopDataModel>("Shop"),
				EventData = Table<EventDataModel>("Event"),
				TutorialData = Table<TutorialDataModel>("Tutorial"),
			};
			scene.CharacterEffectPlaceHolder = Enumerable.Range(0, 3).Select(i => {
				GameObject holder = Host.Prefab("CharacterPlaceHolder_" + i);
				holder.transform.position = new Vector3(-200 + 200 * i, 400);
				return holder;
			}).ToArray();
			scene.UI = BuildUI(scene.LocalDB.Preference);
		}

		static T Table<T>(string name) where T : OwlDataModel, new() {
			return new T { Table = Resources.Load<TextAsset>("DataTable_" + name) };
		}

		// Building blocks: a child object, a label, a sprite, a panel, a button running target.method on tap.
		static GameObject Child(GameObject parent, string name) {
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform);
			return go;
		}

		static T Root<T>(string prefab) where T : Component { return Host.Prefab(prefab).AddComponent<T>(); }

		static T Add<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

		static UILabel Label(GameObject parent, string name, string text = "") {
			UILabel label = Add<UILabel>(parent, name);
			label.text = text;
			return label;
		}

		static UISprite Sprite(GameObject parent, string name, string sprite = "") {
			UISprite image = Add<UISprite>(parent, name);
			image.spriteName = sprite;
			return image;
		}

		static UIPanel Panel(GameObject go, float alpha) {
			UIPanel panel = go.AddComponent<UIPanel>();
			panel.alpha = alpha;
			return panel;
		}

		static T Button<T>(T component, MonoBehaviour target, string method) where T : Component {
			component.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
			return component;
		}

		// Plain buttons given as "Name:Method", made under parent.
		static void Buttons(GameObject parent, MonoBehaviour target, params string[] buttons) {
			foreach (string[] b in buttons.Select(b => b.Split(':')))
				Button(Child(parent, b[0]).transform, target, b[1]);
		}

		static UIBehaviour_SwitchScene Fade(GameObject go) {
			UIBehaviour_SwitchScene fade = go.AddComponent<UIBehaviour_SwitchScene>();
			fade.Components = new UIBehaviour_SwitchScene.UIComponents { Panel = Panel(go, 1) };
			return fade;
		}

		static UIAtlas[] Atlases(string name, int count) {
			return Enumerable.Range(0, count).Select(i => new UIAtlas(name + "_" + i)).ToArray();
		}
	}
}
