/*
 * Reward popup. Callers queue entries with AddItem, and Process then shows the window, registers
 * it as the current window, and for each entry builds an icon row in the grid and credits it.
 * Credit sends suit pieces to the collection and drops items on the table when ToTable is set.
 * Otherwise it adds gems, coins, skill props, keys or chests to DataManager and raises the
 * matching UpdateUI event. SetManagers must run before Process, because both the icon lookup and
 * the crediting read _bdm and _dataManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 奖励弹窗（三个场景共用）：显示时列出奖励并记入 DataManager，关闭时通知界面管理器空出窗口队列
/// </summary>
public class RewardMulti : OrderlyWindow
{
	/// <summary>
	/// 物品id 6 是钻石（UIManagerForMainScene.updateComboNumShow）
	/// </summary>
	public const int GemId = 6;

	/// <summary>
	/// Raise always passes true for bShake.
	/// </summary>
	public delegate void UpdateUIHandler(bool bShake);
	public event UpdateUIHandler UpdateUICoin;
	public event UpdateUIHandler UpdateUIGem;
	public event UpdateUIHandler UpdateUIProp_Skill1;
	public event UpdateUIHandler UpdateUIProp_Skill2;

	public GameObject normalTitle;
	public GameObject missionTitle;
	public UILabel missionInfo;
	public GameObject mask;
	public GameObject statusBar;

	/// <summary>
	/// 奖励项模板，子物体 "icon"(UISprite) 和 "num"(UILabel)
	/// </summary>
	public GameObject itemTemp;
	public UIGrid grid;

	/// <summary>
	/// 为true时奖励作为物品掉到桌面上（主场景的转盘、每日任务）
	/// </summary>
	public bool ToTable { get; set; }

	private BaseDataManager _bdm;
	private DataManager _dataManager;
	private int _hero;
	private List<RewardInfo> items = new List<RewardInfo>();

	public void Reset()
	{
		// Clearing before hiding lets the same window be filled with a new set of rewards.
		items.Clear();
		gameObject.SetActive(false);
	}

	public void SetTitleForMission(bool bMission)
	{
		normalTitle.SetActive(!bMission);
		missionTitle.SetActive(bMission);
		missionInfo.gameObject.SetActive(bMission);
	}

	public void SetManagers(BaseDataManager bdm, DataManager dm, int hero = 0)
	{
		_bdm = bdm;
		_dataManager = dm;
		_hero = hero;
	}

	public void AddItem(int type, int count, bool bFlag = false)
	{
		RewardInfo info = new RewardInfo();
		info.type = type;
		info.count = count;
		items.Add(info);
	}

	public override void Process()
	{
		// base.Process activates the object first, so the window is visible before it reports
		// itself opened and fills the grid.
		base.Process();
		OrderlyWindow.Opened(gameObject);

		foreach (RewardInfo info in items)
		{
			ShowItem(info);
			Credit(info.type, info.count);
		}
		// Repositioning after all rows are added lays out every new child at once.
		grid.Reposition();
	}

	public void SetMaskVisiable(bool bVisiable)
	{
		mask.SetActive(bVisiable);
	}

	public void SetStatusBar()
	{
		statusBar.SetActive(true);
	}

	public void OnCloseButtonClicked()
	{
		// Closed runs before Destroy so the manager clears this window while the object still
		// exists.
		OrderlyWindow.Closed(gameObject);
		Destroy(gameObject);
	}

	void ShowItem(RewardInfo info)
	{
		GameObject obj = Instantiate(itemTemp);
		obj.transform.parent = grid.transform;
		obj.SetActive(true);
		// Types below SuitFlag are items whose icon depends on the hero; larger types are suit ids
		// offset by SuitFlag, so 1003 shows suit 3's icon.
		if (info.type < RewardInfo.SuitFlag)
		{
			ItemBaseData.ItemBaseUnit unit = _bdm._itemBaseData.GetItemBaseUnit(info.type);
			obj.transform.Find("icon").GetComponent<UISprite>().spriteName = unit.icon[_hero];
		}
		else
		{
			obj.transform.Find("icon").GetComponent<UISprite>().spriteName = _bdm._suitBaseData.getById(info.type - RewardInfo.SuitFlag).icon;
		}
		obj.transform.Find("num").GetComponent<UILabel>().text = "x" + info.count;
	}

	/// <summary>
	/// 记入奖励，规则同 logicManager.progressMainDestroyedCoin
	/// </summary>
	void Credit(int id, int count)
	{
		// Suit pieces are checked first, so they go to the collection even when ToTable is set.
		if (id >= RewardInfo.SuitFlag)
		{
			SuitBaseData.SuitUnit suit = _bdm._suitBaseData.getById(id - RewardInfo.SuitFlag);
			UIManagerForMainScene.Instance.collectionScreenMgr.collectionSuitManager.AddSuit(suit);
			return;
		}
		// With ToTable set, every non-suit item, gems included, is spawned on the table instead of
		// being added to the counters.
		if (ToTable)
		{
			gameManager.Instance._itemManager.SpawnMultiple(id, count, SpawnPosType.POS_TableCenter_together, 0.2f);
			return;
		}
		if (id == GemId)
		{
			_dataManager.UpdateGemsNum(count);
			Raise(UpdateUIGem);
			return;
		}

		// Item types without a case here credit nothing.
		switch ((EItemType)_bdm._itemBaseData.GetItemBaseUnit(id).type)
		{
			case EItemType.Coin:
			case EItemType.VCoin:
				_dataManager.UpdateCoinNum(count);
				Raise(UpdateUICoin);
				break;
			case EItemType.SCoin:
				// SCoin1 goes to skill 1; every other SCoin id goes to skill 2.
				if (id == (int)EItemSpVaule.SCoin1)
				{
					_dataManager.updateSkill1Num(count);
					Raise(UpdateUIProp_Skill1);
				}
				else
				{
					_dataManager.updateSkill2Num(count);
					Raise(UpdateUIProp_Skill2);
				}
				break;
			case EItemType.Key:
				if (id == (int)EItemSpVaule.Key1)
				{
					_dataManager.updateKey1Num(count);
				}
				else
				{
					_dataManager.updateKey2Num(count);
				}
				break;
			case EItemType.Chest:
				_dataManager.updateChestNum((EItemSpVaule)id, count);
				break;
		}
	}

	/// <summary>
	/// Skips the call when no handler is attached.
	/// </summary>
	void Raise(UpdateUIHandler handler)
	{
		if (handler != null)
		{
			handler(true);
		}
	}
}
