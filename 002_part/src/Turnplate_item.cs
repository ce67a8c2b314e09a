/*
 * Runs the coin/item wheel in two spins on two tables. The first table rolls an award (an item and
 * an amount for the current _hero), and the second rolls a multiplier. Results fill the
 * TrunplatBanner_item slots and the centre coin or chip icon. The first spin is free, and the
 * second table and its buttons appear 0.8 s after it completes. A paid second spin multiplies the
 * first award, and the Get button hands both awards to TurnplateManager, which applies the
 * multiplier.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using DG.Tweening;

public class Turnplate_item : MonoBehaviour {

	public Transform table1st;
	public Transform table2nd;

	public UISprite centerCoinIcon;

	public GameObject button1st;
	public GameObject button2nd;
	public UIButton btn1st;
	public UIButton btn2ndGet;
	public UIButton btn2ndAgain;

	public TrunplatBanner_item banner;
	public UISprite  centerIconCoin;
	public UISprite centerIconChip;

	public UISprite _ag1Price;
	public UISprite _ag2Price;

	public Animator tipAnim;

	/// <summary>
	/// Wheel entries keyed by slot number. Amounts and probabilities are per-_hero arrays, while
	/// odds is a single multiplier.
	/// </summary>
	Dictionary<int,SpinBaseData.SpinItemUnit> items;
	SpinBaseData.SpinItemUnit last1stAward = null;
	SpinBaseData.SpinItemUnit last2ndAward = null;

	void Start () {
		InitItems();
		PrepareFor(1);
		centerCoinIcon.spriteName = gameManager.Instance._bdm._itemBaseData.GetItemBaseUnit((int)EItemSpVaule.Coin1).icon[gameManager.Instance._hero];
	}

	void InitItems(){
		items =  gameManager.Instance._bdm._turnBaseData.GetList();
		foreach(KeyValuePair<int,SpinBaseData.SpinItemUnit> ele in items){
			// Each key needs a child named item plus the key, such as item3. On the first table it
			// holds num and icon children; on the second it holds num, whose label reads like x2.
			table1st.Find("item"+ele.Key).Find("num").GetComponent<UILabel>().text = ele.Value.num[gameManager.Instance._hero] + "";
			ItemBaseData.ItemBaseUnit unit = gameManager.Instance._bdm._itemBaseData.GetItemBaseUnit(ele.Value.itemid);
			table1st.Find("item"+ele.Key).Find("icon").GetComponent<UISprite>().spriteName = unit.icon[gameManager.Instance._hero];

			table2nd.Find("item"+ele.Key).Find("num").GetComponent<UILabel>().text = "x" + ele.Value.odds;
		}
		int agPrice = gameManager.Instance._bdm._otherBaseData.SpinAgain;
		if(agPrice > 9){ // 两位数
			_ag1Price.spriteName = "num_n02_n" + gameManager.Instance._bdm._otherBaseData.SpinAgain.ToString().Substring(0,1);
			_ag2Price.spriteName = "num_n02_n" + gameManager.Instance._bdm._otherBaseData.SpinAgain.ToString().Substring(1,1);
		}else{
			_ag1Price.spriteName = "num_n02_n" + gameManager.Instance._bdm._otherBaseData.SpinAgain;
			_ag2Price.spriteName = string.Empty;
		}
	}


	/// <summary>
	/// Index 1 returns to the first table with a cleared banner and no stored awards. Index 2 shows
	/// the second table but keeps last1stAward, which the banner's product slot needs.
	/// </summary>
	public void PrepareFor(int index){
		if(index == 1){
			//开头轮盘状态
			button1st.SetActive(true);
			button2nd.SetActive(false);
			table1st.gameObject.SetActive(true);
			table2nd.gameObject.SetActive(false);
			centerIconCoin.gameObject.SetActive(true);
			centerIconChip.gameObject.SetActive(false);
			btn1st.enabled = true;
			banner.Clear();
			last1stAward = null;
			last2ndAward = null;
		}else if(index == 2){
			//再摇一次轮盘状态
			button1st.SetActive(false);
			button2nd.SetActive(true);
			table1st.gameObject.SetActive(false);
			table2nd.gameObject.SetActive(true);
			btn2ndGet.enabled = true;
			btn2ndAgain.enabled = true;
		}
	}


	public void FirstStartBtnPressed()
	{
		StartRotate(1);
		btn1st.enabled = false;
		btn1st.gameObject.SetActive(false);
	}
	public void SecondStartBtnPressed()
	{
		if(SwitchControl.Instance.bBuyKeyLimit){
			if(gameManager.Instance._dataManager.dailySecondTurnplate_item <= 0){
				Tooltip.Instance.ShowEasyTip("今日购买次数已用完！");
				return;
			}else{
				gameManager.Instance._dataManager.dailySecondTurnplate_item--;
			}
		}
		//消耗钱
		if(gameManager.Instance._dataManager.gems>=gameManager.Instance._bdm._otherBaseData.SpinAgain)
		{
			StartRotate(2);
			btn2ndGet.enabled = false;
			btn2ndAgain.enabled = false;
			btn2ndGet.gameObject.SetActive(false);
			btn2ndAgain.gameObject.SetActive(false);
			gameManager.Instance._dataManager.UpdateGemsNum(gameManager.Instance._bdm._otherBaseData.SpinAgain*-1);
			UIManagerForMainScene.Instance.updateGemNumShow(false);
			if(SwitchControl.Instance.bBuyKeyLimit){
				Tooltip.Instance.ShowEasyTip(Words.BuySucess + "\r\n今日购买次数还剩："+gameManager.Instance._dataManager.dailySecondTurnplate_item);
			}else{
				Tooltip.Instance.ShowEasyTip(Words.BuySucess);
			}
		}
		else{
			UIManagerForMainScene.Instance.ShowGemShop();
		}
	}
	//Get按钮要等 滚动结束并提前放出奖励之后 才显示
	public void SecondGetPressed(){
		btn2ndGet.enabled = false;
		btn2ndAgain.enabled = false;
		btn1st.gameObject.SetActive(true);
		TurnplateManager.Instance.TurnplateAward_item(last1stAward,last2ndAward);
	}


	void StartRotate(int index)
	{
		// Uses the same roll as the gem wheel, but against the prob for the current _hero. With
		// probs 30, 70 and 100 in that order, a roll of 45 skips the first entry and lands on the
		// second.
		int random = Random.Range(1,101);
		int destnation = 0;
		float perFactor = 360f/items.Count *-1;
		Transform table = null;
		TweenCallback callBack = null;
		foreach(KeyValuePair<int,SpinBaseData.SpinItemUnit> ele in items){
			if(ele.Value.prob[gameManager.Instance._hero] == 0)
				continue;
			if(random <= ele.Value.prob[gameManager.Instance._hero]){
				destnation = ele.Key;
				if(index == 1){
					last1stAward = ele.Value;
					callBack = End1stRotate;
					table = table1st;
				}else {
					last2ndAward = ele.Value;
					callBack = End2ndRotate;
					table = table2nd;
				}
				break;
			}
		}

		// With 6 entries and slot 2: 2 × -60 - 100 = -220, 360 + 220 = 580, and 580 % 360 = 220,
		// so the table ends at -3820°.
		float dest = destnation * perFactor -100;//100是偏移量 让用户看着指针更舒服些
		dest = 360 - dest;
		dest = dest%360;

		SoundManager.Instance.PlaySoundOverlap(SoundType.game_spin,false);
		StartCoroutine(EffectManager.Instance.PlaySpinMoving(1f));
		
		Invoke("StartTipAnim",0.3f);

		// The table and completion callback chosen in the loop decide whether the first-spin or
		// second-spin handling runs.
		table.DORotate(new Vector3(0,0,(3600 +　dest ) * -1) ,6,RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(callBack);
	}

	void StartTipAnim(){
		tipAnim.SetTrigger("shake");
	}

	void End1stRotate(){
		Set1stResultToUI();
		btn1st.enabled = false;
		btn1st.gameObject.SetActive(false);
	}

	void End2ndRotate(){
		Set2ndResultToUI();
		btn2ndGet.gameObject.SetActive(true);
		btn2ndAgain.gameObject.SetActive(true);
		btn2ndGet.enabled = true;
		btn2ndAgain.enabled = true;
	}

	private void Set1stResultToUI()
	{
		if(last1stAward == null)
			return;
		banner.SetSpace1(last1stAward.itemid);
		banner.SetSpace2(last1stAward.num[gameManager.Instance._hero]);
		// A coin award shows the coin in the centre and plays the coin sound; any other award
		// shows the chip and plays the gem sound.
		if(last1stAward.itemid == (int)EItemSpVaule.Coin1){
			centerIconCoin.gameObject.SetActive(true);
			centerIconChip.gameObject.SetActive(false);
			SoundManager.Instance.PlaySoundOverlap(SoundType.sys_spincoin,false);
		}else{
			centerIconCoin.gameObject.SetActive(false);
			centerIconChip.gameObject.SetActive(true);
			SoundManager.Instance.PlaySoundOverlap(SoundType.sys_spingem,false);
		}
		// Delays the switch to the second table so the first result stays visible for 0.8 s.
		Invoke("PrepareFor2nd",0.8f);
	}

	void PrepareFor2nd()
	{
		PrepareFor(2);
	}

	private void Set2ndResultToUI()
	{
		if(last2ndAward == null)
			return;
		banner.SetSpace3(last2ndAward.odds);
		// Slot 4 shows the first award's amount times the odds, such as 500 × 2 = 1000.
		// TurnplateManager truncates the same product to an int when it awards it.
		banner.SetSpace4(last1stAward.num[gameManager.Instance._hero], last2ndAward.odds);
	}
}
