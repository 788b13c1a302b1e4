// Stand-in for the Unity player's input and screen: boots the title scene, steps frames, taps objects and lists what is
// on screen. The Player program and the tests drive the game through it.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Game
	{
		/// <summary>
		/// A fresh start: no objects, the given save folder and time server (null keeps the current), the random seed,
		/// the scenes registered, the title loaded and its first frame run (so it is on screen).
		/// </summary>
		public static void Boot(string dataPath = null, string timeServer = null, int seed = 0) {
			Host.Reset();
			if (dataPath != null)
				Application.persistentDataPath = dataPath;
			if (timeServer != null)
				Clock.ServerAddress = timeServer;
			UnityEngine.Random.InitState(seed);
			Scenes.Register();
			Host.LoadScene(Scenes.TitleScene);
			Host.Step(0);
		}

		public static void Step(float dt = 1 / 30f) { Host.Step(dt); }

		/// <summary>
		/// Runs frames of dt until that much game time has passed.
		/// </summary>
		public static void Wait(float seconds, float dt = 1 / 30f) {
			for (int i = (int)Math.Ceiling(seconds / dt - 1e-3); i > 0; i--)
				Host.Step(dt);
		}

		/// <summary>
		/// Runs frames of dt, letting a millisecond of real time pass in each (for the time server's answer), until the
		/// condition holds or the game time runs out; tells whether it holds.
		/// </summary>
		public static bool WaitUntil(Func<bool> condition, float timeout = 10f, float dt = 1 / 30f) {
			for (float t = 0; !condition(); t += dt) {
				if (t >= timeout)
					return false;
				Host.Step(dt);
				Thread.Sleep(1);
			}
			return true;
		}

		/// <summary>
		/// Taps the object at a GameObject.Find path, e.g. "Garden(Clone)/Flower_04": runs its button's delegates when
		/// the object is active, its UIButton enabled and its BoxCollider2D (if any) enabled.
		/// </summary>
		public static bool Tap(string path) {
			GameObject go = GameObject.Find(path);
			if (go == null || !Tappable(go))
				return false;
			foreach (EventDelegate d in go.GetComponent<UIButton>().onClick.ToArray())
				try {
					d.Execute();
				} catch (Exception e) {
					Debug.LogError(e);
				}
			return true;
		}

		public static bool Tappable(GameObject go) {
			UIButton button = go.GetComponent<UIButton>();
			BoxCollider2D collider = go.GetComponent<BoxCollider2D>();
			return go.activeInHierarchy && button != null && button.enabled && (collider == null || collider.enabled);
		}

		/// <summary>
		/// The active objects as a tree of paths with label texts, sprite names, panel alphas, slider values and a
		/// "[tap]" mark on what can be tapped.
		/// </summary>
		public static string Show() {
			StringBuilder text = new StringBuilder();
			foreach (GameObject root in Host.Roots)
				Describe(root, root.name, 0, text);
			return text.ToString();
		}

		static void Describe(GameObject go, string path, int depth, StringBuilder text) {
			if (!go.activeInHierarchy)
				return;
			text.Append(' ', depth * 2).Append(path);
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			UIPanel panel = go.GetComponent<UIPanel>();
			UISlider slider = go.GetComponent<UISlider>();
			if (label != null)
				text.Append(" \"").Append(label.text).Append('"');
			if (sprite != null)
				text.Append(" sprite=").Append(sprite.spriteName);
			if (panel != null)
				text.Append(" alpha=").Append(panel.alpha.ToString("0.##", CultureInfo.InvariantCulture));
			if (slider != null)
				text.Append(" value=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
			if (Tappable(go))
				text.Append(" [tap]");
			text.AppendLine();
			foreach (Transform child in go.transform.Cast<Transform>())
				Describe(child.gameObject, path + "/" + child.name, depth + 1, text);
		}
	}
}
