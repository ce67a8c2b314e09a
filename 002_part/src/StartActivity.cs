/*
 * Any deactivation, including the close button's SetActive(false), raises DisableEvent from
 * OnDisable, so listeners learn the panel closed however it happened.
 */
using UnityEngine;

/// <summary>
/// 开始界面的活动面板，关闭时发出 DisableEvent
/// </summary>
public class StartActivity : MonoBehaviour
{
	public delegate void DisableHandler();
	public event DisableHandler DisableEvent;

	/// <summary>
	/// 1元礼包购买按钮
	/// </summary>
	public UISprite btn1Libao;

	void OnDisable()
	{
		if (DisableEvent != null)
		{
			DisableEvent();
		}
	}

	public void Invalid1LibaoButton()
	{
		GrayUIController.Instance.ChangeUISpriteToGray(btn1Libao, true, false);
	}

	public void OnCloseButtonClicked()
	{
		gameObject.SetActive(false);
	}
}
