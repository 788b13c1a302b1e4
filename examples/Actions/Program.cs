// Example: plays PlayMaker's part for the nine NGUI actions of src/HutongGames/PlayMaker/Actions. Each action sits in a
// state of its own name, reached by a global event of that name; the widgets are the NGUI stand-ins.
using System;
using System.Globalization;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Static so Run can reach it; assigned in Main before the first Run.
	/// </summary>
	static PlayMakerFSM fsm;

	static void Main() {
		// Invariant culture keeps every printed float, vector and colour using a dot as the
		// decimal separator.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		UIPanel panel = new GameObject("Panel").AddComponent<UIPanel>();
		UISlider slider = new GameObject("Slider").AddComponent<UISlider>();
		UIGrid grid = new GameObject("Grid").AddComponent<UIGrid>();
		grid.transform.position = new Vector3(10, 20);
		grid.cellWidth = 100;
		grid.cellHeight = 50;
		// Two per row: with Cell1 inactive, Reposition puts Cell0 at (10, 20), Cell2 at (110, 20)
		// and Cell3 on the next row at (10, -30).
		grid.maxPerLine = 2;
		for (int i = 0; i < 4; i++)
			new GameObject("Cell" + i).transform.SetParent(grid.transform);
		// Reposition skips inactive children without using up a slot, so Cell2 takes the place
		// Cell1 would have had.
		grid.transform.GetChild(1).gameObject.SetActive(false);
		UIImageButton button = new GameObject("Button").AddComponent<UIImageButton>();
		// isEnabled changes a sprite only when target is set, so without this image the printed
		// sprite name would stay null.
		button.target = new GameObject("ButtonImage").AddComponent<UISprite>();
		button.normalSprite = "btn_on";
		button.disabledSprite = "btn_off";
		UISprite sprite = new GameObject("Sprite").AddComponent<UISprite>();

		// Handed to the Get actions below, which write into them; Main reads them back after those
		// states run.
		FsmFloat alpha = new FsmFloat(), value = new FsmFloat();
		FsmInt steps = new FsmInt();
		fsm = new GameObject("FSM").AddComponent<PlayMakerFSM>();
		fsm.Fsm = new Fsm("Idle", new FsmState("Idle"),
			State(new SetUIPanelAlpha { gameObject = panel.gameObject, alpha = 0.5f }),
			State(new GetUIPanelAlpha { gameObject = panel.gameObject, alpha = alpha }),
			State(new AnimatedUIPanelAlpha { gameObject = panel.gameObject, animCurve = AnimationCurve.Linear(0, 0.5f, 1, 1),
				calculation = AnimateFsmAction.Calculation.SetValue, finishEvent = new FsmEvent("faded") }).On("faded", "Idle"),
			State(new SetUISlider { gameObject = slider.gameObject, slider_value = 0.6f, slider_steps = 5 }),
			State(new GetUISlider { gameObject = slider.gameObject, slider_value = value, slider_steps = steps }),
			State(new SetUIGrid { gameObject = grid.gameObject, reposition_now = true }),
			State(new SetUIImageButtonEnable { gameObject = button.gameObject, check = false }),
			State(new SetUIImageButton { gameObject = button.gameObject, Button_Enable = true, img_normal = "btn_new" }),
			State(new SetUISprite { gameObject = sprite.gameObject, image_name = "flower_03", color = new Color(1, 0.5f, 0.5f) }));
		foreach (FsmState state in fsm.Fsm.States)
			fsm.Fsm.On(state.Name, state.Name);

		Run("SetUIPanelAlpha");
		Console.WriteLine("SetUIPanelAlpha: alpha " + panel.alpha);
		Run("GetUIPanelAlpha");
		Console.WriteLine("GetUIPanelAlpha: variable " + alpha.Value);
		// With SetValue, alpha follows the curve from 0.5 at time 0 to 1 at time 1, so a quarter
		// second in gives 0.625.
		Run("AnimatedUIPanelAlpha");
		Console.Write("AnimatedUIPanelAlpha: alpha " + panel.alpha);
		// Ends only when the finish event, wired to Idle above, moves the FSM out of this state.
		while (fsm.Fsm.ActiveStateName == "AnimatedUIPanelAlpha") {
			Host.Step(0.25f);
			Console.Write(" " + panel.alpha);
		}
		Console.WriteLine(", then its finish event to " + fsm.Fsm.ActiveStateName);
		Run("SetUISlider");
		// Five steps snap the read: 0.6 × 4 = 2.4 rounds to 2, and 2 / 4 gives 0.5, while the
		// stored value stays 0.6.
		Console.WriteLine("SetUISlider: value " + slider.value + " (0.6 on " + slider.numberOfSteps + " steps)");
		Run("GetUISlider");
		Console.WriteLine("GetUISlider: value " + value.Value + ", steps " + steps.Value);
		Run("SetUIGrid");
		Console.Write("SetUIGrid:");
		foreach (Transform cell in grid.transform)
			Console.Write(" " + cell.name + (cell.gameObject.activeSelf ? " " : " (inactive) ") + cell.position);
		Console.WriteLine();
		Run("SetUIImageButtonEnable");
		// The isEnabled setter pairs the flag with the sprite: false shows disabledSprite, true
		// shows normalSprite.
		Console.WriteLine("SetUIImageButtonEnable: enabled " + button.isEnabled + ", shows " + button.target.spriteName);
		Run("SetUIImageButton");
		Console.WriteLine("SetUIImageButton: enabled " + button.isEnabled + ", shows " + button.target.spriteName);
		Run("SetUIImageButton");
		Console.WriteLine("SetUIImageButton again: normal sprite " + button.normalSprite + ", shows " + button.target.spriteName);
		Run("SetUISprite");
		Console.WriteLine("SetUISprite: " + sprite.spriteName + ", pixel-perfect " + sprite.pixelPerfect + ", colour " + sprite.color);
	}

	/// <summary>
	/// The state takes the action's class name, which is why Run is called with class names.
	/// </summary>
	static FsmState State(FsmStateAction action) { return new FsmState(action.GetType().Name, action); }

	// Sends the event that enters the action's state, then runs one frame.
	static void Run(string eventName) {
		fsm.SendEvent(eventName);
		Host.Step(0.25f);
	}
}
