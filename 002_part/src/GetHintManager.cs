/*
 * Shows a hint object for hintTime seconds, then hides it and clears the main UI's
 * BarShowingForGetHint flag. ShowHint first records the item in logicManager's main-area progress.
 * It then shows the item's icon for the current hero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主区域收到物品时记入进度并显示提示；也提供UI与场景相机。
/// </summary>
public class GetHintManager : MonoBehaviour {
	public Camera uiCamera;
	public Camera worldCamera;

	public UISprite itemHint;	//收到的物品图标
	public GameObject comboCoinHint;
	public GameObject comboGemHint;
	public GameObject coins300Hint;
	public float hintTime = 1f;

	private static GetHintManager me;
	public static GetHintManager Instance {
		get { return me; }
	}

	void Awake () {
		me = this;
	}

	public void ShowHint (ItemUnit item) {
		// 物品随后被回收复用，所以先记入进度
		logicManager.Instance.progressMainDestroyedCoin (item);
		// The icon array is indexed by hero, so each hero shows its own art.
		itemHint.spriteName = item._data.icon [gameManager.Instance._hero];
		Show (itemHint.gameObject);
	}

	public void ShowHint_300Coins () {
		Show (coins300Hint);
	}

	public void ShowComboReward (bool isCoin) {
		Show (isCoin ? comboCoinHint : comboGemHint);
	}

	void Show (GameObject hint) {
		hint.SetActive (true);
		// Each show starts its own timer, so a hint shown again before the first timer ends is
		// hidden by that first timer.
		StartCoroutine (Hide (hint));
	}

	IEnumerator Hide (GameObject hint) {
		yield return new WaitForSeconds (hintTime);
		hint.SetActive (false);
		UIManagerForMainScene.Instance.BarShowingForGetHint = false;
	}
}
