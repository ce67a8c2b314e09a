/*
 * A lazily created singleton that tints a sprite gray or white and switches its BoxCollider and
 * UIButton, where present, on or off together.
 */
using UnityEngine;

/// <summary>
/// 按钮置灰：改变精灵颜色，并按需开关按钮的点击
/// </summary>
public class GrayUIController
{
	private static GrayUIController inst;
	public static GrayUIController Instance
	{
		get
		{
			if (inst == null)
			{
				inst = new GrayUIController();
			}
			return inst;
		}
	}

	/// <summary>
	/// bClickable is independent of bGray, so a gray button stays clickable unless false is passed.
	/// </summary>
	public void ChangeUISpriteToGray(UISprite sprite, bool bGray, bool bClickable = true)
	{
		sprite.color = bGray ? Color.gray : Color.white;

		BoxCollider col = sprite.GetComponent<BoxCollider>();
		if (col != null)
		{
			col.enabled = bClickable;
		}
		UIButton btn = sprite.GetComponent<UIButton>();
		if (btn != null)
		{
			btn.enabled = bClickable;
		}
	}
}
