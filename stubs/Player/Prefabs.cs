// Stand-in for the game's Unity prefabs: every object SceneController.UI names, with the children, fields, buttons and
// PlayMaker state machines its scripts read. Names are the prefab names; instances are "<name>(Clone)".
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static SceneController.UIObjects BuildUI(PreferenceDataModel preference) {
			return new SceneController.UIObjects {
				DefaultCamera = Host.Prefab("DefaultCamera"),
				Loading = Panel(Host.Prefab("Loading"), 1).gameObject,
				SwitchScene = Fade(Host.Prefab("SwitchScene")).gameObject,
				MessageBox = MessageBox(),
				Main = MainBar(),
				Garden = Garden(),
				FlowerPop = FlowerPop(preference.GrowthSupplementCost),
				Collection = Collection(),
				CollectionDetail = CollectionDetail(),
				CollectionIllrust = CollectionIllrust(),
				CollectionMaster = CollectionMaster(preference.MastersCollectionIllustCost),
				Option = Option(),
				Shop = Shop(),
				Help = Help(),
				Tutorial = Tutorial(),
				TutorialGuide = TutorialGuide(),
				EventHelp = EventHelp(),
				HelpTop = HelpTop(),
				SmallSpider = Spider("SmallSpider", UIBehaviour_Spider.SpiderTypeTrait.Small),
				BigSpider = Spider("BigSpider", UIBehaviour_Spider.SpiderTypeTrait.Big),
				MiniBoost = MiniBoost(),
				CharacterEffect = CharacterEffect(),
				TonicEffect = Effect("TonicEffect"),
				BoostEffect = Effect("BoostEffect"),
			};
		}

		static GameObject MessageBox() {
			UIBehaviour_MessageBox box = Root<UIBehaviour_MessageBox>("MessageBox");
			GameObject go = box.gameObject;
			UILabel desc = Label(go, "Desc");
			GameObject single = Child(go, "Single"), pair = Child(go, "Double");
			box.Components = new UIBehaviour_MessageBox.UIComponents {
				DescText = desc,
				Button1SingleText = Button(Label(single, "Button1"), box, "OnButton1Clicked"),
				Button1Text = Button(Label(pair, "Button1"), box, "OnButton1Clicked"),
				Button2Text = Button(Label(pair, "Button2"), box, "OnButton2Clicked"),
				ButtonGroupObject = new[] { single, pair },
			};
			return go;
		}

		static GameObject MainBar() {
			UIBehaviour_Main main = Root<UIBehaviour_Main>("Main");
			main.Components = new UIBehaviour_Main.UIComponents { CoinText = Label(main.gameObject, "Coin", "0"), CashText = Label(main.gameObject, "Cash", "0") };
			Buttons(main.gameObject, main, "Book:OnBookButtonClicked", "Shop:OnShopButtonClicked", "Option:OnOptionButotnClicked");
			return main.gameObject;
		}

		// 12 pots in 4 lines of 3 (Flower_00..Flower_11) and the 4 line bundles (Line_0..Line_3).
		static GameObject Garden() {
			GameObject go = Root<UIBehaviour_Garden>("Garden").gameObject;
			for (int i = 0; i < 12; i++) {
				UIBehaviour_Flower flower = Add<UIBehaviour_Flower>(go, string.Format("Flower_{0:D2}", i));
				flower.Index = i;
				flower.Group = i / 3;
				flower.transform.position = new Vector3(-200 + 200 * (i % 3), 300 - 200 * (i / 3));
				flower.Components = new UIBehaviour_Flower.UIComponents {
					FlowerImage = Sprite(flower.gameObject, "Flower"),
					TimeImage = Sprite(flower.gameObject, "TimeIcon"),
					TimeText = Label(flower.gameObject, "Time"),
					CompleteEffectObject = Sprite(flower.gameObject, "Complete", "effect_harvest_ready").gameObject,
				};
				Button(flower, flower, "OnFlowerClicked");
			}
			for (int i = 0; i < 4; i++) {
				UIBehaviour_PotBundle line = Add<UIBehaviour_PotBundle>(go, "Line_" + i);
				line.Index = i;
				line.Components = new UIBehaviour_PotBundle.UIComponents {
					GetButton = Button(Sprite(line.gameObject, "Get", "UI_btn_harvest_all"), line, "OnGetButtonClicked").gameObject,
					BuyText = Button(Label(line.gameObject, "Buy"), line, "OnBuyButtonClicked"),
				};
				line.Components.BuyButton = line.Components.BuyText.gameObject;
				line.Components.BuyButton.SetActive(false);
				line.Components.GetButton.SetActive(false);
			}
			return go;
		}

		static GameObject FlowerPop(int supplementCost) {
			UIBehaviour_FlowerPop pop = Root<UIBehaviour_FlowerPop>("FlowerPop");
			GameObject go = pop.gameObject;
			pop.Components = new UIBehaviour_FlowerPop.UIComponents {
				NameText = Label(go, "Name"),
				Button1Text = Button(Label(go, "Button1", "x " + supplementCost), pop, "OnButton1Clicked"),
				Button2Text = Button(Label(go, "Button2"), pop, "OnButton2Clicked"),
			};
			Buttons(go, pop, "Close:OnCloseButtonClicked");
			return go;
		}

		// The book: counts, 15 normal and 15 rare creatures (ID 1..15), 4 secret and 4 secret rare ones (ID 1..4).
		static GameObject Collection() {
			UIBehaviour_Collection book = Root<UIBehaviour_Collection>("Collection");
			GameObject go = book.gameObject;
			book.Components = new UIBehaviour_Collection.UIComponents {
				NormalCountText = Label(go, "NormalCount"), SecretCountText = Label(go, "SecretCount"), MasterCountText = Label(go, "MasterCount"),
			};
			Buttons(go, book, "MasterPanel:OnClickMasterPanel", "Close:OnCloseButtonClicked");
			foreach (var kind in new[] { new { Name = "Normal", Count = 15, Rare = false, Secret = false }, new { Name = "Rare", Count = 15, Rare = true, Secret = false },
					new { Name = "Secret", Count = 4, Rare = false, Secret = true }, new { Name = "SecretRare", Count = 4, Rare = true, Secret = true } })
				for (int id = 1; id <= kind.Count; id++) {
					UIBehaviour_MandrakeIcon icon = Add<UIBehaviour_MandrakeIcon>(go, string.Format("{0}_{1:D2}", kind.Name, id));
					icon.ID = id;
					icon.IsRare = kind.Rare;
					icon.IsSecret = kind.Secret;
					icon.Components = new UIBehaviour_MandrakeIcon.UIComponents { IconImage = icon.gameObject.AddComponent<UISprite>(), IllustImage = Sprite(icon.gameObject, "Illust") };
					Button(icon, icon, "OnIconClicked");
				}
			return go;
		}

		static GameObject CollectionDetail() {
			UIBehaviour_CollectionDetail detail = Root<UIBehaviour_CollectionDetail>("CollectionDetail");
			GameObject go = detail.gameObject, cost = Child(go, "CostInfo");
			UISlider bar = Add<UISlider>(go, "CountBar");
			detail.Components = new UIBehaviour_CollectionDetail.UIComponents {
				NameText = Label(go, "Name"), ValueText = Label(go, "Value"), DescText = Label(go, "Desc"), IllustratorText = Label(go, "Illustrator"),
				CharacterImage = Button(Sprite(go, "Character"), detail, "OnCharacterClicked"),
				CountSlider = bar, CountText = Label(bar.gameObject, "Count"),
				MasterGradeImage = Sprite(go, "Grade"), RareIconObject = Sprite(go, "RareIcon", "UI_icon_rare").gameObject,
				ProgressForegroundImage = Sprite(go, "ProgressBar"), ProgressLabelText = Label(go, "Progress"),
				IllrustIconImage = Button(Sprite(go, "Illust"), detail, "OnIllrustButtonClicked"),
				IllustCostText = Label(cost, "Cost"), IllrustCostInfoObject = new[] { cost },
			};
			detail.IllrustIconImageAtlas = Atlases("illust_icons", 2);
			Buttons(go, detail, "Close:OnCloseButtonClicked");
			return go;
		}

		// The illustration; a tap on the picture toggles the overlay, whose state the FSM keeps in isShown.
		static GameObject CollectionIllrust() {
			UIBehaviour_CollectionIllrust view = Root<UIBehaviour_CollectionIllrust>("CollectionIllrust");
			GameObject go = view.gameObject, menu = Child(go, "Menu"), overlay = Panel(Child(go, "Overlay"), 0).gameObject;
			FsmBool shown = new FsmBool { Name = "isShown" };
			view.Components = new UIBehaviour_CollectionIllrust.UIComponents {
				Image = Button(Sprite(go, "Image"), view, "OnClickImage"),
				MenuObject = menu,
				FSM = Machine(go, new[] { shown },
					new FsmState("idle").On("onShow", "show"),
					new FsmState("show", new SetUIPanelAlpha { gameObject = overlay, alpha = 1 }, new SetBoolValue { boolVariable = shown, boolValue = true }).On("onHide", "hide"),
					new FsmState("hide", new SetUIPanelAlpha { gameObject = overlay, alpha = 0 }, new SetBoolValue { boolVariable = shown, boolValue = false }).On("onShow", "show")),
			};
			view.ImageAtlas = Atlases("illust", 4);
			Buttons(menu, view, "Close:OnClickCloseButton", "Camera:OnClickCameraButton");
			return go;
		}

		static GameObject CollectionMaster(int illustCost) {
			UIBehaviour_MasterCollection master = Root<UIBehaviour_MasterCollection>("CollectionMaster");
			GameObject go = master.gameObject, cost = Child(go, "CostInfo");
			master.Components = new UIBehaviour_MasterCollection.UIComponents {
				IllrustIconImage = Button(Sprite(go, "Illust"), master, "OnIllrustButtonClicked"),
				IllustCostText = Label(cost, "Cost", "x " + illustCost), IllrustCostInfoObject = new[] { cost },
				MandrakeObject = Enumerable.Range(1, 19).Select(id => {
					UIBehaviour_MasterIcon icon = Add<UIBehaviour_MasterIcon>(go, string.Format("Master_{0:D2}", id));
					icon.ID = id;
					icon.Components = new UIBehaviour_MasterIcon.UIComponents { IconImage = icon.gameObject.AddComponent<UISprite>() };
					return icon.gameObject;
				}).ToArray(),
			};
			master.IllrustIconImageAtlas = Atlases("illust_icons", 2);
			Buttons(go, master, "Close:OnCloseButtonClicked");
			return go;
		}

		static GameObject Option() {
			UIBehaviour_Option option = Root<UIBehaviour_Option>("Option");
			GameObject go = option.gameObject;
			UISprite[] icons = new[] { "Sound:OnSoundOptionClicked", "Language:OnLanguageOptionClicked", "MoreGames:OnMoreGamesClicked", "Help:OnHelpClicked" }
				.Select(b => b.Split(':')).Select(b => Button(Sprite(go, b[0], "UI_btn_" + b[0].ToLowerInvariant()), option, b[1])).ToArray();
			UILabel[] texts = icons.Select(icon => Label(icon.gameObject, "Text")).ToArray();
			option.Components = new UIBehaviour_Option.UIComponents {
				SoundImage = icons[0], LanguageImage = icons[1], MoreGamesImage = icons[2], HelpImage = icons[3],
				SoundText = texts[0], LanguageText = texts[1], MoreGamesText = texts[2], HelpText = texts[3],
			};
			Buttons(go, option, "Close:OnCloseButtonClicked");
			return go;
		}

		// Seven items (Item_1..Item_7), each an icon with its text and price.
		static GameObject Shop() {
			UIBehaviour_Shop shop = Root<UIBehaviour_Shop>("Shop");
			GameObject go = shop.gameObject;
			UISprite[] icons = Enumerable.Range(1, 7).Select(i => Sprite(go, "Item_" + i)).ToArray();
			shop.Components = new UIBehaviour_Shop.UIComponents {
				Icon = icons, Desc = icons.Select(i => Label(i.gameObject, "Desc")).ToArray(), Cost = icons.Select(i => Label(i.gameObject, "Cost")).ToArray(),
			};
			Buttons(go, shop, "Close:OnCloseButtonClicked");
			return go;
		}

		static GameObject Help() {
			GameObject go = Root<UIBehaviour_Help>("Help").gameObject;
			Label(go, "Text", "help");
			Buttons(go, go.AddComponent<DestroyObjectDelegate>(), "Close:OnDestroyTarget");
			return go;
		}

		static GameObject Tutorial() {
			UIBehaviour_Tutorial step = Root<UIBehaviour_Tutorial>("Tutorial");
			step.Components = new UIBehaviour_Tutorial.UIComponents { MessageText = Label(step.gameObject, "Message"), IconImage = Sprite(step.gameObject, "Icon") };
			return Button(step, step, "OnMessageClicked").gameObject;
		}

		static GameObject TutorialGuide() {
			UIBehaviour_TutorialGuide guide = Root<UIBehaviour_TutorialGuide>("TutorialGuide");
			guide.gameObject.AddComponent<UISprite>().spriteName = "UI_tutorial_guide";
			return Button(guide, guide, "OnGuideClicked").gameObject;
		}

		static GameObject EventHelp() {
			UIBehaviour_EventHelp help = Root<UIBehaviour_EventHelp>("EventHelp");
			help.Components = new UIBehaviour_EventHelp.UIComponents { FSM = PopupMachine(help.gameObject), IconImage = Sprite(help.gameObject, "Icon"), DescText = Label(help.gameObject, "Desc") };
			return Button(help, help, "OnWindowClicked").gameObject;
		}

		static GameObject HelpTop() {
			UIBehaviour_HelpTop help = Root<UIBehaviour_HelpTop>("HelpTop");
			help.Components = new UIBehaviour_HelpTop.UIComponents { FSM = PopupMachine(help.gameObject), DescText = Label(help.gameObject, "Desc") };
			return Button(help, help, "OnWindowClicked").gameObject;
		}

		// A help popup: a panel that fades in on onShow, and on onHide fades out and goes.
		static PlayMakerFSM PopupMachine(GameObject go) {
			Panel(go, 0);
			return Machine(go, null,
				new FsmState("idle").On("onShow", "show"),
				new FsmState("show", FadeTo(0, 1)).On("onHide", "hide"),
				new FsmState("hide", FadeTo(1, 0)).On("FINISHED", "gone"),
				new FsmState("gone", new DestroySelf()));
		}

		static AnimatedUIPanelAlpha FadeTo(float from, float to) {
			return new AnimatedUIPanelAlpha { animCurve = AnimationCurve.Linear(0, from, 0.3f, to), calculation = AnimateFsmAction.Calculation.SetValue };
		}

		// A spider leaves after 8 seconds; a tap shows its reward (getCoin, getStar) for a moment before it goes.
		static GameObject Spider(string name, UIBehaviour_Spider.SpiderTypeTrait type) {
			UIBehaviour_Spider spider = Root<UIBehaviour_Spider>(name);
			GameObject go = spider.gameObject;
			spider.SpiderType = type;
			go.AddComponent<UISprite>().spriteName = "spider_" + type.ToString().ToLowerInvariant();
			go.AddComponent<BoxCollider2D>();
			GameObject reward = Sprite(go, "Reward").gameObject;
			Machine(go, null,
				new FsmState("idle", new Wait { time = 8 }).On("FINISHED", "gone").On("getCoin", "coin").On("getStar", "star"),
				new FsmState("coin", new SetUISprite { gameObject = reward, image_name = "reward_coin" }, new Wait { time = 1.5f }).On("FINISHED", "gone"),
				new FsmState("star", new SetUISprite { gameObject = reward, image_name = "reward_star" }, new Wait { time = 1.5f }).On("FINISHED", "gone"),
				new FsmState("gone", new DestroySelf()));
			return Button(spider, spider, "OnClickSpider").gameObject;
		}

		static GameObject MiniBoost() {
			UIBehaviour_BoostMini boost = Root<UIBehaviour_BoostMini>("MiniBoost");
			boost.gameObject.AddComponent<UISprite>().spriteName = "UI_icon_miniboost";
			return Button(boost, boost, "OnIconClicked").gameObject;
		}

		// The flying creature: onShow flies for a second, then sets is_finished and waits again.
		static GameObject CharacterEffect() {
			GameObject go = Host.Prefab("CharacterEffect");
			FsmBool finished = new FsmBool { Name = "is_finished" };
			Machine(go, new NamedVariable[] { finished, new FsmVector3 { Name = "pos_start" }, new FsmVector3 { Name = "pos_end" } },
				new FsmState("idle").On("onShow", "fly"),
				new FsmState("fly", new Wait { time = 1 }).On("FINISHED", "land"),
				new FsmState("land", new SetBoolValue { boolVariable = finished, boolValue = true }).On("FINISHED", "idle"));
			UIBehaviour_CharacterEffect effect = go.AddComponent<UIBehaviour_CharacterEffect>();
			effect.Components = new UIBehaviour_CharacterEffect.UIComponents { Character = Sprite(go, "Character") };
			return go;
		}

		// The tonic and boost flashes go after a second.
		static GameObject Effect(string name) {
			GameObject go = Host.Prefab(name);
			go.AddComponent<UISprite>().spriteName = "effect_" + name.ToLowerInvariant();
			Machine(go, null, new FsmState("flash", new Wait { time = 1 }).On("FINISHED", "gone"), new FsmState("gone", new DestroySelf()));
			return go;
		}

		// A state machine on go that starts in the first state.
		static PlayMakerFSM Machine(GameObject go, NamedVariable[] variables, params FsmState[] states) {
			PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
			fsm.Fsm = new Fsm(states[0].Name, states);
			if (variables != null)
				fsm.FsmVariables.Add(variables);
			return fsm;
		}
	}
}
