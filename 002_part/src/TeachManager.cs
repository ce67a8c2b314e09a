using UnityEngine;

/// <summary>
/// 主场景教学：教学界面与引导各显示一次，完成记录在 PlayerPrefs "TeachView_"/"TeachGuide_" + 名称。
/// 第一次使用时自己创建。
/// </summary>
public class TeachManager : MonoBehaviour
{
	/// <summary>
	/// 教学界面指向的世界坐标（怪物、时间宝箱）
	/// </summary>
	public static Vector3 stTargetMonPos;

	private static TeachManager me;
	public static TeachManager Instance
	{
		get
		{
			if (me == null)
			{
				// On first access this builds the manager, its view and the label, and hooks
				// EndTeachView. The view starts hidden.
				me = new GameObject("TeachManager").AddComponent<TeachManager>();
				me.view = new GameObject("TeachView").AddComponent<TeachView>();
				me.view.transform.parent = me.transform;
				me.view.content = me.view.gameObject.AddComponent<UILabel>();
				me.view.EndEvent += me.EndTeachView;
				me.view.gameObject.SetActive(false);
			}
			return me;
		}
	}

	public TeachView view;

	private bool bShowing;
	private TeachType_View currView;
	private TeachType_View delayView;

	public bool IsViewTeachFinished(TeachType_View type)
	{
		return PlayerPrefs.GetInt("TeachView_" + type.ToString(), 0) == 1;
	}

	/// <summary>
	/// 已完成或正在显示另一个教学时返回false，否则显示并返回true
	/// </summary>
	public bool ShowTeachView(TeachType_View type)
	{
		// The finished flag lives in PlayerPrefs, so it lasts across runs. bShowing keeps a second
		// view from replacing one that is still up.
		if (IsViewTeachFinished(type) || bShowing)
		{
			return false;
		}
		bShowing = true;
		currView = type;
		view.content.text = type.ToString();
		view.gameObject.SetActive(true);
		return true;
	}

	public void ShowTeachViewDelay(TeachType_View type, float delay)
	{
		// Only one delayed type is kept. A later call overwrites it, so every pending invoke shows
		// the last type given.
		delayView = type;
		Invoke("ShowDelayView", delay);
	}

	void ShowDelayView()
	{
		ShowTeachView(delayView);
	}

	/// <summary>
	/// 玩家点击教学界面后：记为完成，第一次进入的教学结束时显示游戏界面，然后继续界面后的动作
	/// </summary>
	void EndTeachView(TeachView sender)
	{
		view.gameObject.SetActive(false);
		// Guides show this same view without setting bShowing, so clicking a guide only hides it
		// here.
		if (!bShowing)
		{
			return;
		}
		bShowing = false;
		PlayerPrefs.SetInt("TeachView_" + currView.ToString(), 1);
		if (currView == TeachType_View.FirstEnter)
		{
			UIManagerForMainScene.Instance.gameScreen.gameObject.SetActive(true);
		}
		UIManagerForMainScene.Instance.CheckAfterWndAction();
	}

	/// <summary>
	/// bOnce 为true时引导只显示一次，为false时每次都显示
	/// </summary>
	public void ShowTeachGuide(TeachType_Guide type, bool bOnce = true)
	{
		string key = "TeachGuide_" + type.ToString();
		if (bShowing || (bOnce && PlayerPrefs.GetInt(key, 0) == 1))
		{
			return;
		}
		// A guide is marked done as soon as it is shown, not when it is clicked.
		PlayerPrefs.SetInt(key, 1);
		view.content.text = type.ToString();
		view.gameObject.SetActive(true);
	}

	public void CheckShowGuideTeach(TeachType_Guide type)
	{
		ShowTeachGuide(type);
	}
}
