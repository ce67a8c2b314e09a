/*
 * Queues wheel requests and shows them one at a time, activating either the item wheel or the gem
 * wheel and swapping the stage music for the spin music. AddItem enqueues a type and registers
 * this window with the main-scene UI manager, which later calls Process. Each Process takes the
 * oldest queued type. The wheels report back through TurnplateAward_item or TurnplateAward_gem,
 * which close the wheel, restore the stage music and pass the rewards to MultiReward.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurnplateManager : OrderlyWindow {

	public Turnplate_item   turnplate_item;
	public Turnplate_gem    turnplate_gem ;

	public GameObject commonWidgets;
	public GameObject mask;

	/// <summary>
	/// Set in Awake, so Instance is null until this component has awoken.
	/// </summary>
	static TurnplateManager me = null;

	public static TurnplateManager Instance{
		get{
			return me;
		}
	}

	TurnplateType currType;
	List<TurnplateType> typeList = new List<TurnplateType>();

	void Awake () {
		me = this;
	}

	// Use this for initialization
	void Start () {
		EndTrunplate();
	}

	public override void AddItem(TurnplateType type){
		typeList.Add(type);
		
		UIManagerForMainScene.Instance.AddWindowToShowList(this, false);
	}
	
	public override void Process(){
		if(typeList.Count == 0)
			return;
		// Re-enables the manager, since EndTrunplate leaves it inactive.
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		currType = typeList[0];
		typeList.RemoveAt(0);
		if(currType == TurnplateType.Item){
			turnplate_item.gameObject.SetActive(true);
			turnplate_gem.gameObject.SetActive(false);
			commonWidgets.SetActive(true);
			turnplate_item.PrepareFor(1);
		}else if(currType == TurnplateType.Gem){
			turnplate_item.gameObject.SetActive(false);
			turnplate_gem.gameObject.SetActive(true);
			commonWidgets.SetActive(true);
			turnplate_gem.PrepareFor(1);
		}

		FruitMachine.instance.StopSoundEffect();
		SoundManager.Instance.PlayMusicSoundOverlap(BgMusicType.bgm_spin1);

		// _hero 0 uses the stage1 track and any other value uses stage2; EndTrunplate resumes the
		// same track.
		if(gameManager.Instance._hero == 0){
			SoundManager.Instance.PauseMusicSound(BgMusicType.bgm_stage1);
		}else{
			SoundManager.Instance.PauseMusicSound(BgMusicType.bgm_stage2);
		}
	}

	void EndTrunplate(){
		turnplate_item.gameObject.SetActive(false);
		turnplate_gem.gameObject.SetActive(false);
		commonWidgets.SetActive(false);

		SoundManager.Instance.StopMusicSoundOverlap(BgMusicType.bgm_spin1);
		if(gameManager.Instance._hero == 0){
			SoundManager.Instance.PlayMusicSound(BgMusicType.bgm_stage1, true, false);
		}else{
			SoundManager.Instance.PlayMusicSound(BgMusicType.bgm_stage2, true, false);
		}

		this.gameObject.SetActive(false);
	}

	public void TurnplateAward_item(SpinBaseData.SpinItemUnit result1,SpinBaseData.SpinItemUnit result2){
		EndTrunplate();
		// Without a second result the factor stays 1. The count is truncated, so num 333 with odds
		// 1.5 gives 499.
		float factor = 1;
		if(result2 != null){
			factor = result2.odds;
		}
		if(result1 != null){
			List<RewardInfo> _rewardInfos = new List<RewardInfo>();
			RewardInfo info1 = new RewardInfo();
			info1.type = result1.itemid;
			info1.count = (int)(result1.num[gameManager.Instance._hero]*factor);
			_rewardInfos.Add(info1);
			UIManagerForMainScene.Instance.MultiReward(_rewardInfos,true,true);
		}
		if(result1 != null)
			Debug.Log("TurnplateAward_item@@@@@@@@result itemid=" + result1.itemid + " num=" +result1.num + "   facotr=" + factor);
	}

	public void TurnplateAward_gem(JewelSpinBaseData.JewelSpinUnit result1,JewelSpinBaseData.JewelSpinUnit result2){
		// Each non-null result becomes a reward of one unit of its item id, so the list holds
		// zero, one or two rewards.
		List<RewardInfo> _rewardInfos = new List<RewardInfo>();
		if(result1 != null){
			RewardInfo info1 = new RewardInfo();
			info1.type = result1.itemid;
			info1.count = 1;
			_rewardInfos.Add(info1);
		}
		if(result2 != null){
			RewardInfo info2 = new RewardInfo();
			info2.type = result2.itemid;
			info2.count = 1;
			_rewardInfos.Add(info2);
		}

		EndTrunplate();
		UIManagerForMainScene.Instance.MultiReward(_rewardInfos,true,true);
	}



}
