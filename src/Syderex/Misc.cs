using UnityEngine;

namespace Syderex.Misc {
	public static class DeviceOS {
		public static bool IsAndroid { get { return Application.platform == RuntimePlatform.Android; } }
		public static bool IsEditor { get { return Application.isEditor; } }
	}

	/// <summary>
	/// Draws one candidate with chance weight / total weight, using UnityEngine.Random; weight 0 is never drawn.
	/// </summary>
	public class ProbCalc2 {
		string[] candidates;
		int[] weights;

		public ProbCalc2(string[] candidates, int[] weights) {
			this.candidates = candidates;
			this.weights = weights;
		}

		public string GetNext() {
			int total = 0;
			foreach (int w in weights) {
				total += w;
			}
			int pick = Random.Range(0, total);
			for (int i = 0; i < candidates.Length; i++) {
				if (pick < weights[i]) {
					return candidates[i];
				}
				pick -= weights[i];
			}
			return null;
		}
	}
}
