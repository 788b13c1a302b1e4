using UnityEngine;
using Syderex;
using Syderex.SoundManager;

/// <summary>
/// Pays with the coins or stars of the wallet, or tells the player the wallet is short.
/// </summary>
public class PaymentManager : MonoBehaviour
{
	public delegate void OnPaidHandler();

	public static PaymentManager GetInstance() {
		GameObject scene = GameObject.FindGameObjectWithTag("SceneController");
		if (scene != null) {
			return scene.GetComponent<PaymentManager>();
		}
		Debug.Log("PaymentManager not found.");
		return null;
	}

	public void PayInCoin(int cost, OnPaidHandler onPaid) {
		pay(cost, onPaid, false);
	}

	public void PayInCash(int cost, OnPaidHandler onPaid) {
		pay(cost, onPaid, true);
	}

	/// <summary>
	/// Takes the cost and runs onPaid under the shared lock; a short wallet shows message 3 (coins)
	/// or 4 (stars) with the error sound and takes nothing.
	/// </summary>
	private void pay(int cost, OnPaidHandler onPaid, bool in_cash) {
		lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
			GameData data = Singleton<GameDataManager>.Instance.DataBundle;
			if ((in_cash ? data.Cash : data.Coin) >= cost) {
				if (in_cash) {
					data.Cash -= cost;
				} else {
					data.Coin -= cost;
				}
				onPaid();
				return;
			}
		}
		SceneController scene = SceneController.GetInstance();
		scene.ShowMsgbox(in_cash ? 4 : 3);
		SoundManager.Instance.PlaySfxWith(scene.Sfxs.Error);
	}
}
