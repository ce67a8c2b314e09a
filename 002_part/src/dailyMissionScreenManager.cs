using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Today's missions: missionNum drawn from tbl_DailyMission each new day and done in order, each
/// against the day's counter of its type. DataManager saves the drawn ids ("id|id|.."), their
/// targets for the current hero and the index of the current mission.
/// </summary>
public class dailyMissionScreenManager : MonoBehaviour {

	public int missionNum = 3;

	[HideInInspector]
	public bool bMissionCompleted;
	[HideInInspector]
	public DailyMissionBaseData.DailyMissionUnit currMission;

	List<DailyMissionBaseData.DailyMissionUnit> missions = new List<DailyMissionBaseData.DailyMissionUnit>();

	public void InitData(bool bNewDay){
		DataManager dm = gameManager.Instance._dataManager;
		DailyMissionBaseData table = gameManager.Instance._bdm._dailyMissionBaseData;
		missions.Clear();
		if(bNewDay || string.IsNullOrEmpty(dm.dailyMissionIDs)){
			// Copies, since the draw writes level into the shared table units.
			foreach(DailyMissionBaseData.DailyMissionUnit unit in table.getRandomMissions(missionNum)){
				missions.Add(new DailyMissionBaseData.DailyMissionUnit(unit));
			}
			dm.dailyMissionCurrIdx = 0;
		}else{
			string[] ids = dm.dailyMissionIDs.Split('|');
			for(int i = 0; i < ids.Length; i++){
				DailyMissionBaseData.DailyMissionUnit unit = new DailyMissionBaseData.DailyMissionUnit(table.GetDailyMissionUnit(int.Parse(ids[i])));
				unit.level = i;
				missions.Add(unit);
			}
		}
		string strIds = string.Empty;
		string strNums = string.Empty;
		foreach(DailyMissionBaseData.DailyMissionUnit unit in missions){
			strIds += (strIds == string.Empty ? "" : "|") + unit.id;
			strNums += (strNums == string.Empty ? "" : "|") + unit.num[gameManager.Instance._hero][unit.level];
		}
		dm.dailyMissionIDs = strIds;
		dm.dailyMissionNeedNum = strNums;
		SetCurrMission();
	}

	void SetCurrMission(){
		int idx = gameManager.Instance._dataManager.dailyMissionCurrIdx;
		bMissionCompleted = idx >= missions.Count;
		currMission = bMissionCompleted ? null : missions[idx];
	}

	/// <summary>
	/// A count of the current mission's type refreshes its bar; reaching the target pays it through
	/// the reward queue and moves on to the next mission.
	/// </summary>
	public void CheckDailyMission(DailyMissionBaseData.DailyMissionType type){
		if(currMission == null || type != currMission.type)
			return;
		UIManagerForMainScene ui = UIManagerForMainScene.Instance;
		ui.UpdateDailyMissionData();
		if(CollectionData(type) < currMission.num[gameManager.Instance._hero][currMission.level])
			return;
		ui.DailyMissionReward(currMission);
		gameManager.Instance._dataManager.dailyMissionCurrIdx++;
		SetCurrMission();
		if(bMissionCompleted){
			ui._missionProgressShow.gameObject.SetActive(false);
		}else{
			ui.UpdateDailyMissionData();
		}
		ui.UpdateUnFinishedMissionShow();
	}

	public int CollectionData(DailyMissionBaseData.DailyMissionType type){
		DataManager dm = gameManager.Instance._dataManager;
		switch(type){
			case DailyMissionBaseData.DailyMissionType.COIN: return dm.dailyGetCoins;
			case DailyMissionBaseData.DailyMissionType.FRUITMACHINE: return dm.dailyLabaNum;
			case DailyMissionBaseData.DailyMissionType.GEM: return dm.dailyGetGems;
			case DailyMissionBaseData.DailyMissionType.LEVEL: return dm.dailyLevelUp;
			case DailyMissionBaseData.DailyMissionType.EGG: return dm.dailyGetEggs;
			case DailyMissionBaseData.DailyMissionType.MONSTER: return dm.dailyKillMonsterNum;
			case DailyMissionBaseData.DailyMissionType.BAOXIANG: return dm.dailyGetBaoXiangNum;
			case DailyMissionBaseData.DailyMissionType.COMBO: return dm.dailyGetComboNum;
			case DailyMissionBaseData.DailyMissionType.OPEN_BAOXIANG: return dm.dailyOpenBaoXiangNum;
		}
		return 0;
	}

	public int UnFinishedMissionNum(){
		return missions.Count - gameManager.Instance._dataManager.dailyMissionCurrIdx;
	}
}
