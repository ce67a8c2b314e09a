/*
 * Daily sign-in panel. Init loads tbl_sign, takes the saved DataManager and draws the marks. A
 * click counts only while dailySigned is 0; it advances signedConuter, raises the reward for that
 * day of the cycle, and may raise one cumulative reward, then saves and redraws.
 */
using UnityEngine;

/// <summary>
/// 每日签到面板（tbl_sign）：每天签一次，第 day 天（按表的天数循环）领当天奖励；
/// 累计签到天数达到表中带累计奖励（m_totalcount > 0）的天数时，依次领累计奖励（totalSignedReward 记已领个数）
/// </summary>
public class Sign : MonoBehaviour
{
	public delegate void SignRewardHandler(int day);
	public event SignRewardHandler DailySignRewardEvent;
	public event SignRewardHandler TotalSignRewardEvent;

	/// <summary>
	/// 每天的"已签"标记，按天排列
	/// </summary>
	public GameObject[] signedMarks;
	public UISprite btnSign;

	private DataManager _dataManager;

	public void Init()
	{
		Tabletbl_sign.Instance().Load(Application.streamingAssetsPath + "/Config/Android/CN/tbl_sign.dat", true);
		_dataManager = SaveDataManager.Instance._dataManager;
		UpdateView();
	}

	/// <summary>
	/// 表中从第1天起连续的天数
	/// </summary>
	int DayCount()
	{
		int n = 0;
		// Stops at the first missing day, so a gap in the ids ends the count there.
		while (Tabletbl_sign.Instance().FindItem(n + 1) != null)
		{
			n++;
		}
		return n;
	}

	/// <summary>
	/// 第 index 个（从0起）带累计奖励的天，没有时返回0
	/// </summary>
	int TotalRewardDay(int index)
	{
		int days = DayCount();
		for (int d = 1; d <= days; d++)
		{
			if (Tabletbl_sign.Instance().FindItem(d).m_totalcount > 0)
			{
				if (index == 0)
				{
					return d;
				}
				index--;
			}
		}
		return 0;
	}

	public void OnSignButtonClicked()
	{
		if (_dataManager.dailySigned != 0)
		{
			return;
		}

		_dataManager.signedConuter++;
		_dataManager.dailySigned = 1;

		// With a 7-day table, counter 8 gives (8-1)%7+1 = 1, so the cycle restarts on day 1.
		int day = (_dataManager.signedConuter - 1) % DayCount() + 1;
		if (DailySignRewardEvent != null)
		{
			DailySignRewardEvent(day);
		}

		// At most one cumulative reward is granted per sign, even if the counter has passed
		// several reward days.
		int totalDay = TotalRewardDay(_dataManager.totalSignedReward);
		if (totalDay > 0 && _dataManager.signedConuter >= totalDay)
		{
			_dataManager.totalSignedReward++;
			if (TotalSignRewardEvent != null)
			{
				TotalSignRewardEvent(totalDay);
			}
		}

		_dataManager.SaveSignData();
		UpdateView();
	}

	public void OnCloseButtonClicked()
	{
		gameObject.SetActive(false);
	}

	void UpdateView()
	{
		// A counter of 0 lights no marks; otherwise the same cycle day as the reward is used, so
		// counter 7 in a 7-day table lights all seven.
		int signedInCycle = _dataManager.signedConuter == 0 ? 0 : (_dataManager.signedConuter - 1) % DayCount() + 1;
		for (int i = 0; i < signedMarks.Length; i++)
		{
			signedMarks[i].SetActive(i < signedInCycle);
		}
		GrayUIController.Instance.ChangeUISpriteToGray(btnSign, _dataManager.dailySigned != 0, _dataManager.dailySigned == 0);
	}
}
