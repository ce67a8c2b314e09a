/*
 * Runs the gem wheel in two spins. The first spin is free: its button starts a weighted roll and a
 * six-second tween of the table. When the tween completes, the first result is shown and the
 * second-spin buttons appear 0.8 s later. A second spin costs SpinAgain gems, may be limited per
 * day, and rolls an item different from the first. Afterwards the player can spin again or take
 * the rewards, which hands both results to TurnplateManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using DG.Tweening;


public class Turnplate_gem : MonoBehaviour {

	public Transform table;
	public GameObject button1st;
	public GameObject button2nd;
	public UIButton btn1st;
	public UIButton btn2ndGet;
	public UIButton btn2ndAgain;

	public UISprite result1;
	public UISprite result2;
	public UISprite result1Default;
	public UISprite result2Default;

	public UISprite _ag1Price;
	public UISprite _ag2Price;

	public Animator tipAnim;

	/// <summary>
	/// Wheel entries keyed by slot number; the key also sets the slot's angle in StartRotate.
	/// </summary>
	Dictionary<int,JewelSpinBaseData.JewelSpinUnit> items;

	JewelSpinBaseData.JewelSpinUnit last1stResult = null;
	JewelSpinBaseData.JewelSpinUnit last2ndResult = null;
	void Start () {
		InitItems();
		PrepareFor(1);
	}

	public GameObject[] getGems;
	void OnEnable(){
		// Each getGems marker is shown only while the player owns at least one of the gem at the
		// same index.
		for(int i =0;i<getGems.Length;i++){
			getGems[i].SetActive(gameManager.Instance._gemManager.gems[i].count>0);
		}
	}

	void InitItems(){
		items = gameManager.Instance._bdm._jewelSpinBaseData.GetList();
		int agPrice = gameManager.Instance._bdm._otherBaseData.SpinAgain;
		// A price of 12 becomes the sprites num_n02_n1 and num_n02_n2; a single-digit price uses
		// only the first sprite and blanks the second.
		if(agPrice > 9){ // 两位数
			_ag1Price.spriteName = "num_n02_n" + gameManager.Instance._bdm._otherBaseData.SpinAgain.ToString().Substring(0,1);
			_ag2Price.spriteName = "num_n02_n" + gameManager.Instance._bdm._otherBaseData.SpinAgain.ToString().Substring(1,1);
		}else{
			_ag1Price.spriteName = "num_n02_n" + gameManager.Instance._bdm._otherBaseData.SpinAgain;
			_ag2Price.spriteName = string.Empty;
		}
	}


	/// <summary>
	/// Index 1 resets both result slots and forgets both results. Index 2 resets only the second
	/// slot, keeping the first result on screen and in last1stResult.
	/// </summary>
	public void PrepareFor(int index){
		if(index == 1){
			button1st.SetActive(true);
			button2nd.SetActive(false);
			btn1st.enabled = true;
			result1Default.gameObject.SetActive(true);
			result1.gameObject.SetActive(false);
			result2Default.gameObject.SetActive(true);
			result2.gameObject.SetActive(false);
			last1stResult = null;
			last2ndResult = null;
		}else if(index == 2){
			button1st.SetActive(false);
			button2nd.SetActive(true);
			btn2ndGet.enabled = true;
			btn2ndAgain.enabled = true;
			result2Default.gameObject.SetActive(true);
			result2.gameObject.SetActive(false);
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
			if(gameManager.Instance._dataManager.dailySecondTurnplate_gem <= 0){
				Tooltip.Instance.ShowEasyTip("今日购买次数已用完！");
				return;
			}else{
				gameManager.Instance._dataManager.dailySecondTurnplate_gem--;
			}
		}
		// Gems are spent only when the balance covers SpinAgain; otherwise the gem shop opens and
		// no spin starts.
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
				Tooltip.Instance.ShowEasyTip(Words.BuySucess + "\r\n今日购买次数还剩："+gameManager.Instance._dataManager.dailySecondTurnplate_gem);
			}else{
				Tooltip.Instance.ShowEasyTip(Words.BuySucess);
			}
			BuriedPoint.CollectPoint_useGem(0);
		}
		else{
			UIManagerForMainScene.Instance.ShowGemShop();
		}
	}

	public void SecondGetPressed(){
		btn2ndGet.enabled = false;
		btn2ndAgain.enabled = false;
		btn1st.gameObject.SetActive(true);
		TurnplateManager.Instance.TurnplateAward_gem(last1stResult,last2ndResult);
	}

	/// <summary>
	/// Collects the keys whose item id differs from the first result's and picks one of them
	/// uniformly, so the second result does not repeat the first item.
	/// </summary>
	int ReRandomIndexExceptFirstResult(){
		List<int> indexs = new List<int>();
		foreach(KeyValuePair<int,JewelSpinBaseData.JewelSpinUnit> ele in items){
			if(last1stResult.itemid == ele.Value.itemid ){
				continue;
			}else{
				indexs.Add(ele.Key);
			}
		}
		return indexs[Random.Range(0,indexs.Count)];
	}

	void StartRotate(int index)
	{
		// A roll of 1 to 100 picks the first entry, in dictionary order, whose prob is at least
		// the roll. Entries with prob 0 are skipped, and if none qualifies the slot stays 0.
		int random = Random.Range(1,101);
		int destnation = 0;
		float perFactor = 360f/items.Count *-1;
		TweenCallback callBack = null;
		foreach(KeyValuePair<int,JewelSpinBaseData.JewelSpinUnit> ele in items){
			if(ele.Value.prob == 0)
				continue;
			if(random <= ele.Value.prob){
				destnation = ele.Key;
				if(index == 1){
					last1stResult = ele.Value;
					callBack = End1stRotate;
				}else {
					// A second spin that lands on the first spin's entry is redirected to another
					// item.
					if( last1stResult == ele.Value){
						destnation = ReRandomIndexExceptFirstResult();
					}
					last2ndResult = items[destnation];
					callBack = End2ndRotate;
				}
				break;
			}
		}

		// The slot angle plus a fixed offset is normalised into the 0 to 359 range. With 8 entries
		// and slot 3: -135 - 130 = -265, 360 + 265 = 625, and 625 % 360 = 265, so the table turns
		// to -3865°, ten full turns past the slot.
		float dest = destnation * perFactor -130;
		dest = 360 - dest;
		dest = dest%360;

		SoundManager.Instance.PlaySoundOverlap(SoundType.game_spin,false);
		StartCoroutine(EffectManager.Instance.PlaySpinMoving(1f));
		
		// Invoke looks methods up by name, so renaming StartTipAnim or PrepareFor2nd stops their
		// delayed calls.
		Invoke("StartTipAnim",0.3f);

		if(index == 1){
			table.DORotate(new Vector3(0,0,(3600 +　dest ) * -1) ,6,RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(End1stRotate);
		}else {
			table.DORotate(new Vector3(0,0,(3600 +　dest ) * -1) ,6,RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(End2ndRotate);
		}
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
		
		Debug.Log("End2ndRotate@@@@@@@@@@@@@=========================;");
		Set2ndResultToUI();

		btn2ndAgain.gameObject.SetActive(true);
		btn2ndGet.gameObject.SetActive(true);
		btn2ndGet.enabled = true;
		btn2ndAgain.enabled = true;
	}

	private void Set1stResultToUI(){
		if(last1stResult == null)
			return;

		result1Default.gameObject.SetActive(false);
		result1.gameObject.SetActive(true);
		ItemBaseData.ItemBaseUnit unit = gameManager.Instance._bdm._itemBaseData.GetItemBaseUnit(last1stResult.itemid);
		result1.spriteName = unit.icon[gameManager.Instance._hero];
		SoundManager.Instance.PlaySoundOverlap(SoundType.sys_spingem,false);
		Invoke("PrepareFor2nd",0.8f);
	}

	void PrepareFor2nd()
	{
		PrepareFor(2);
	}

	private void Set2ndResultToUI(){
		if(last2ndResult == null)
			return;

		result2Default.gameObject.SetActive(false);
		result2.gameObject.SetActive(true);
		ItemBaseData.ItemBaseUnit unit = gameManager.Instance._bdm._itemBaseData.GetItemBaseUnit(last2ndResult.itemid);
		result2.spriteName = unit.icon[gameManager.Instance._hero];
		SoundManager.Instance.PlaySoundOverlap(SoundType.sys_spingem,false);
	}

}
