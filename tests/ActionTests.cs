/*
 * Runs NGUI actions inside a minimal PlayMaker state machine and checks the widgets they change.
 * Run builds three states, idle, act and done, fires "go", steps the host a quarter second and
 * returns the machine. A test can then see whether the action has finished (state "done") or is
 * still running. Widget makes a bare GameObject carrying one component for an action to target.
 * Each test fills an action's fields, runs it and asserts on the widget or on the FsmFloat or
 * FsmInt the action wrote into.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

/// <summary>
/// The NGUI actions of src/HutongGames, each in the "act" state of a PlayMakerFSM that a "go" event enters and that
/// moves to "done" on FINISHED (or on the action's own finish event).
/// </summary>
public class ActionTests : GameTest
{
	/// <summary>
	/// finishEvent must be the event the action actually sends when it completes, or the machine
	/// stays in "act" for good.
	/// </summary>
	static PlayMakerFSM Run(FsmStateAction action, string finishEvent = "FINISHED") {
		PlayMakerFSM fsm = new GameObject("FSM").AddComponent<PlayMakerFSM>();
		fsm.Fsm = new Fsm("idle", new FsmState("idle").On("go", "act"), new FsmState("act", action).On(finishEvent, "done"), new FsmState("done"));
		// The go transition is also registered on the Fsm itself, so a later "go" can enter act
		// again from done; ImageButton relies on this.
		fsm.Fsm.On("go", "act");
		fsm.SendEvent("go");
		// One-shot actions finish within this single step, while animated ones have run for 0.25 s
		// by the time Run returns.
		Host.Step(0.25f);
		return fsm;
	}

	static T Widget<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	[Fact]
	public void PanelAlpha() {
		UIPanel panel = Widget<UIPanel>("Panel");
		Assert.Equal("done", Run(new SetUIPanelAlpha { gameObject = panel.gameObject, alpha = 0.5f }).Fsm.ActiveStateName);
		Assert.Equal(0.5f, panel.alpha);
		FsmFloat alpha = new FsmFloat();
		Run(new GetUIPanelAlpha { gameObject = panel.gameObject, alpha = alpha });
		Assert.Equal(0.5f, alpha.Value);

		PlayMakerFSM fsm = Run(new AnimatedUIPanelAlpha { gameObject = panel.gameObject, animCurve = AnimationCurve.Linear(0, 0.2f, 1, 1),
			calculation = AnimateFsmAction.Calculation.SetValue, finishEvent = new FsmEvent("faded") }, "faded");
		// The linear curve runs from 0.2 at t=0 to 1 at t=1: after 0.25 s alpha is 0.2 + 0.8 ×
		// 0.25 = 0.4, and after 0.75 s it is 0.8.
		Assert.Equal(0.4f, panel.alpha, 3);
		Host.Step(0.5f);
		Assert.Equal(0.8f, panel.alpha, 3);
		Host.Step(0.25f);
		Assert.Equal(1f, panel.alpha, 3);
		// The curve has reached 1, but the state leaves act only one step later, when the finish
		// event is taken.
		Assert.Equal("act", fsm.Fsm.ActiveStateName);
		Host.Step(0.25f);
		Assert.Equal("done", fsm.Fsm.ActiveStateName);
	}

	[Fact]
	public void Slider() {
		UISlider slider = Widget<UISlider>("Slider");
		// Five steps allow only 0, 0.25, 0.5, 0.75 and 1, so 0.6 (2.4 steps) snaps to 0.5.
		Assert.Equal("done", Run(new SetUISlider { gameObject = slider.gameObject, slider_value = 0.6f, slider_steps = 5 }).Fsm.ActiveStateName);
		Assert.Equal(5, slider.numberOfSteps);
		Assert.Equal(0.5f, slider.value);
		FsmFloat value = new FsmFloat();
		FsmInt steps = new FsmInt();
		Assert.Equal("done", Run(new GetUISlider { gameObject = slider.gameObject, slider_value = value, slider_steps = steps }).Fsm.ActiveStateName);
		Assert.Equal(0.5f, value.Value);
		Assert.Equal(5, steps.Value);
	}

	[Fact]
	public void Grid() {
		UIGrid grid = Widget<UIGrid>("Grid");
		grid.cellWidth = 100;
		grid.maxPerLine = 2;
		for (int i = 0; i < 3; i++)
			new GameObject("Cell" + i).transform.SetParent(grid.transform);
		Transform last = grid.transform.GetChild(2);
		Run(new SetUIGrid { gameObject = grid.gameObject, reposition_now = false });
		// With reposition_now false the children stay where they were created.
		Assert.Equal(Vector3.zero, last.position);
		Assert.Equal("done", Run(new SetUIGrid { gameObject = grid.gameObject, reposition_now = true }).Fsm.ActiveStateName);
		// Two cells fit on each line, so the third cell wraps to a second row 200 below (NGUI's
		// default cell height), and the second cell sits one cellWidth to the right.
		Assert.Equal(new Vector3(0, -200), last.position);
		Assert.Equal(new Vector3(100, 0), grid.transform.GetChild(1).position);
	}

	[Fact]
	public void ImageButton() {
		UIImageButton button = Widget<UIImageButton>("Button");
		button.target = Widget<UISprite>("Image");
		button.normalSprite = "btn_on";
		button.disabledSprite = "btn_off";
		Assert.Equal("done", Run(new SetUIImageButtonEnable { gameObject = button.gameObject, check = false }).Fsm.ActiveStateName);
		Assert.False(button.isEnabled);
		Assert.Equal("btn_off", button.target.spriteName);

		// Given an empty img_disabled, disabledSprite stays btn_off; the first run only enables
		// the button and still shows the old normal sprite.
		SetUIImageButton set = new SetUIImageButton { gameObject = button.gameObject, Button_Enable = true, img_normal = "btn_new", img_disabled = "" };
		PlayMakerFSM fsm = Run(set);
		Assert.True(button.isEnabled);
		Assert.Equal("btn_on", button.target.spriteName);
		// Entering act a second time applies btn_new to the target. SendEvent alone runs the
		// action here, with no host step.
		fsm.SendEvent("go");
		Assert.Equal("btn_new", button.normalSprite);
		Assert.Equal("btn_off", button.disabledSprite);
		Assert.Equal("btn_new", button.target.spriteName);
	}

	[Fact]
	public void SpriteAction() {
		UISprite sprite = Widget<UISprite>("Sprite");
		Color pink = new Color(1, 0.5f, 0.5f);
		Assert.Equal("done", Run(new SetUISprite { gameObject = sprite.gameObject, image_name = "flower_03", color = pink, make_pixel_perfect = true }).Fsm.ActiveStateName);
		Assert.Equal("flower_03", sprite.spriteName);
		Assert.True(sprite.pixelPerfect);
		Assert.Equal(pink, sprite.color);
		sprite.pixelPerfect = false;
		// A None color leaves the pink unchanged, and with the same image name pixelPerfect is not
		// set again, even though make_pixel_perfect is true.
		Run(new SetUISprite { gameObject = sprite.gameObject, image_name = "flower_03", color = new FsmColor { IsNone = true }, make_pixel_perfect = true });
		Assert.False(sprite.pixelPerfect);
		Assert.Equal(pink, sprite.color);
	}
}
