/*
 * One tooltip object is built in code on first access and shows either a timed text or a text with
 * an action button. Each Show call cancels any pending Hide, so an older timer never closes a
 * newer tip. ShowTip leaves the tip open until the button is clicked. OnButtonClicked hides the
 * tip first, then acts on the type stored by the latest ShowTip.
 */
using UnityEngine;

/// <summary>
/// 提示框：ShowEasyTip 只显示文字，过一会自动关闭；ShowTip 带一个按钮，按钮行为由 TooltipType 决定。
/// 第一次使用时自己创建（各场景都可用）。
/// </summary>
public class Tooltip : MonoBehaviour
{
	private static Tooltip me;
	public static Tooltip Instance
	{
		get
		{
			if (me == null)
			{
				me = new GameObject("Tooltip").AddComponent<Tooltip>();
				me.content = new GameObject("content").AddComponent<UILabel>();
				me.content.transform.parent = me.transform;
				me.button = new GameObject("button");
				me.button.transform.parent = me.transform;
				me.button.AddComponent<UIButton>().onClick = me.OnButtonClicked;
			}
			return me;
		}
	}

	public UILabel content;
	public GameObject button;

	public float easyTipTime = 2f;

	private TooltipType type;

	public void ShowEasyTip(string text)
	{
		CancelInvoke("Hide");
		content.text = text;
		button.SetActive(false);
		gameObject.SetActive(true);
		Invoke("Hide", easyTipTime);
	}

	public void ShowTip(string text, TooltipType tipType)
	{
		CancelInvoke("Hide");
		type = tipType;
		content.text = text;
		button.SetActive(true);
		gameObject.SetActive(true);
	}

	public void OnButtonClicked()
	{
		Hide();
		// TeachBossReward has no case here, so its button only closes the tip.
		switch (type)
		{
			case TooltipType.Button_toShop:
				UIManagerForMainScene.Instance.ShowCoinShop();
				break;
			case TooltipType.Button_transStage:
				gameManager.Instance.SwitchScene();
				break;
			case TooltipType.Gift4FstNoCoin:
				logicManager.Instance.Gift4FirstNoCoin();
				break;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
