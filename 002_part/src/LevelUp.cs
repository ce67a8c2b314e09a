using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level-up popup of the main scene: one entry per level gained, each shown in turn through the
/// window queue. Closing it drops that level's reward ({item id, count} rows) on the table.
/// </summary>
public class LevelUp : OrderlyWindow {

	public UILabel levelLabel;

	List<int> levels = new List<int>();
	List<int[][]> rewards = new List<int[][]>();
	int[][] currReward;

	public void AddItem(int level, int[][] reward){
		levels.Add(level);
		rewards.Add(reward);
		UIManagerForMainScene.Instance.AddWindowToShowList(this, false);
	}

	public override void Process(){
		gameObject.SetActive(true);
		Opened(gameObject);
		levelLabel.text = levels[0].ToString();
		currReward = rewards[0];
		levels.RemoveAt(0);
		rewards.RemoveAt(0);
	}

	public void Close(){
		gameObject.SetActive(false);
		logicManager.Instance.uplevelReward(currReward);
		Closed(gameObject);
	}
}
