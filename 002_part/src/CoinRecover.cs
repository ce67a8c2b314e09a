/*
 * Regenerates coins each frame while the total is below coinRecoverLimit: coinRecoverNum coins
 * after every coinRecoverTimer seconds, with the countdown shown in between.
 */
using UnityEngine;

/// <summary>
/// 金币随时间恢复：每coinRecoverTimer秒加coinRecoverNum个，直到coinRecoverLimit。
/// </summary>
public class CoinRecover : MonoBehaviour {
	private float lastTime;

	void Start () {
		lastTime = Time.time;
	}

	void Update () {
		DataManager dm = gameManager.Instance._dataManager;
		int coins = (int)dm.coins;
		if (coins >= dm.coinRecoverLimit) {
			// Restarting the clock while full makes the countdown begin fresh once coins drop
			// below the limit.
			lastTime = Time.time;
			UIManagerForMainScene.Instance.CloseCoinRecoverTimer ();
			return;
		}
		float pass = Time.time - lastTime;
		if (pass >= dm.coinRecoverTimer) {
			lastTime = Time.time;
			// The amount is capped at the limit: with limit 50, 48 coins and a step of 5, it adds
			// 2.
			dm.UpdateCoinNum (Mathf.Min (dm.coinRecoverNum, dm.coinRecoverLimit - coins));
			UIManagerForMainScene.Instance.updateCoinsNumShow (true);
		} else {
			UIManagerForMainScene.Instance.UpdateCoinRecoverTimer ((int)(dm.coinRecoverTimer - pass));
		}
	}
}
