/*
 * EndEvent passes the clicked view itself, so one handler can serve several views; with no
 * subscriber a click does nothing.
 */
using UnityEngine;

/// <summary>
/// 教学界面：玩家点击后结束，发出 EndEvent
/// </summary>
public class TeachView : MonoBehaviour
{
	public delegate void EndHandler(TeachView sender);
	public event EndHandler EndEvent;

	public UILabel content;

	public void OnClick()
	{
		if (EndEvent != null)
		{
			EndEvent(this);
		}
	}
}
