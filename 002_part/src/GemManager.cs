/*
 * Tracks seven gem counts, indexed by GemType minus one. GetGem works out the type from the item's
 * coinSpVaule, then counts the gem and records it in gameManager and the daily stats. Once no
 * count is zero it plays the mix effect, clears all counts and pays mixRewardCoins after
 * mixEffectTime. GiftGems turns off touch input and spawns each missing gem half a second apart,
 * then turns input back on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 宝石：每种GemType一颗，集齐7种时合成并发奖。宝石道具的id为GemType+31。
/// </summary>
public class GemManager : MonoBehaviour {
	public struct Gem {
		public int count;
	}

	public static bool isGiftGemGiving = false;

	public Gem[] gems = new Gem[7];
	public int mixRewardCoins = 100;	//合成奖励的金币数
	public float mixEffectTime = 3f;

	/// <summary>
	/// For example, GemType 3 is item 34; GiveGems spawns i + 1 + 31 for array index i.
	/// </summary>
	private const int gemItemOffset = 31;

	void Awake () {
		// The flag is static and outlives this component, so Awake clears it for each new
		// instance.
		isGiftGemGiving = false;
	}

	public void FirstInitGems () {
		for (int i = 0; i < gems.Length; i++) {
			gems [i].count = 0;
		}
	}

	public void LoadGem (GemType type, int num) {
		gems [(int)type - 1].count = num;
	}

	public void GetGem (ItemUnit item) {
		int type = (int)item.coinSpVaule - gemItemOffset;
		gems [type - 1].count++;
		gameManager.Instance.addGem (type);
		gameManager.Instance._dataManager.updateDailyGemNum (1);
		EffectManager.Instance.PlayEffect (EffectManager.EffectType.EFF_gemstone, item.transform.position, 2f);
		// Any gem still at zero ends the check, so the mix runs only when all seven are held.
		foreach (Gem g in gems) {
			if (g.count == 0) {
				return;
			}
		}
		// 集齐7种：合成
		EffectManager.Instance.PlayGemMixEffect (mixEffectTime);
		SoundManager.Instance.PlaySoundOverlap (SoundType.sys_mixreward);
		gameManager.Instance.clearGem ();
		FirstInitGems ();
		Invoke ("MixReward", mixEffectTime);
	}

	void MixReward () {
		gameManager.Instance._itemManager.SpawnMultiple_tableCenter777 (1, mixRewardCoins);
	}

	/// <summary>
	/// 第一次没金币时送出还没有的宝石，送完之前不能发射。
	/// </summary>
	public void GiftGems () {
		isGiftGemGiving = true;
		EasyTouch.SetEnabled (false);
		StartCoroutine (GiveGems ());
	}

	IEnumerator GiveGems () {
		for (int i = 0; i < gems.Length; i++) {
			if (gems [i].count == 0) {
				gameManager.Instance._itemManager.SpawnSp (i + 1 + gemItemOffset, true);
				yield return new WaitForSeconds (0.5f);
			}
		}
		isGiftGemGiving = false;
		EasyTouch.SetEnabled (true);
	}
}
