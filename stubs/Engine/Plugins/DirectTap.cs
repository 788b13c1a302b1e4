// Stand-in for the DirectTap ad plug-in for Android: prints what it would show. The game calls it on a device only.
using UnityEngine;

namespace DirectTapPluginAndroid
{
	public class Icon
	{
		public static void MakeVisible(bool visible) { Debug.Log("[DirectTap] icon visible: " + visible); }

		public Icon SetIconPosition(string position) { Debug.Log("[DirectTap] icon position: " + position); return this; }

		public Icon SetIconNumber(int number) { Debug.Log("[DirectTap] icon number: " + number); return this; }

		public void Show() { Debug.Log("[DirectTap] icon shown"); }
	}

	public class FinishScreen
	{
		public FinishScreen SetNoWait(bool noWait) { Debug.Log("[DirectTap] finish screen no-wait: " + noWait); return this; }

		public void Show() { Debug.Log("[DirectTap] finish screen shown"); }
	}
}
