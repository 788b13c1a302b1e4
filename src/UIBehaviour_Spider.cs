/*
 * Clickable spider reward. On click it disables its collider so further clicks do not reach it,
 * then adds coins or cash to the shared game data under its lock, sends the matching event to its
 * FSM and plays sounds. A Big spider gives cash with a 20 in 100 chance and coins otherwise. A
 * Small spider always gives coins. None only disables the collider.
 */
using UnityEngine;
using Syderex;
using Syderex.SoundManager;

public class UIBehaviour_Spider : MonoBehaviour 
{
	[System.Serializable]
	public enum SpiderTypeTrait
	{
		None,
		Big, // 大クモ
		Small // 小クモ
	}
	public SpiderTypeTrait SpiderType;

	# region properties
	/// <summary>
	/// Looked up with GetComponent on every access, not cached.
	/// </summary>
	public PlayMakerFSM FSM
	{
		get {
			return gameObject.GetComponent<PlayMakerFSM> ();
		}
	}
	
	public BoxCollider2D BoxCol2
	{
		get {
			return gameObject.GetComponent<BoxCollider2D> ();
		}
	}
	#endregion

	void Start () 
	{
	}

	/// <summary>
	/// クモをクリックしたとき
	/// </summary>
	public void OnClickSpider()
	{
		BoxCol2.enabled = false;
		SceneController scene = SceneController.GetInstance ();

		// クモの種類に応じて、ゲット出来る報酬と演出を決定
		if (SpiderType == SpiderTypeTrait.Big) {
			// 巨大クモの場合、ランダムで銀貨か星1用の演出を行う
			int result = Random.Range (0, 100);
			// Random.Range with int arguments excludes the upper bound, so result is 0 to 99;
			// values 80 to 99, that is 20 of 100, give cash.
			if (result > 79) {
				lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
					GameData data = Singleton<GameDataManager>.Instance.DataBundle;
					data.Cash += scene.LocalDB.Preference.SpiderBigCash;
					FSM.SendEvent ("getStar");
					SoundManager.Instance.PlaySfxWith(scene.Sfxs.GetStar, -1);
				}
			} else {
				lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
					GameData data = Singleton<GameDataManager>.Instance.DataBundle;
					data.Coin += scene.LocalDB.Preference.SpiderBigCoin;
					FSM.SendEvent ("getCoin");
					SoundManager.Instance.PlaySfxWith(scene.Sfxs.GetCoin, -1);
				}
			}
			SoundManager.Instance.PlaySfxWith(scene.Sfxs.GetBigSpider, -1);
		} else if (SpiderType == SpiderTypeTrait.Small) {
			// 巨大クモ以外の場合銀貨用の演出のみ
			lock (Singleton<GameDataManager>.Instance.SharedLockObject) {
				GameData data = Singleton<GameDataManager>.Instance.DataBundle;
				data.Coin += scene.LocalDB.Preference.SpiderSmallCoin;
				FSM.SendEvent ("getCoin");
				SoundManager.Instance.PlaySfxWith(scene.Sfxs.GetCoin, -1);
			}
			SoundManager.Instance.PlaySfxWith(scene.Sfxs.GetSpider, -1);
		}
	}
}
