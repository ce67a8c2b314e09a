using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop of the main and slots scenes, with a coin, a gem and a prop page. Coins, keys and props
/// are bought with gems (rows of ShopBaseData, one button each), gems through IAPManager, and the
/// coin and gem pages each offer an ad reward. Short of gems, a gem purchase turns to the gem page.
/// </summary>
public class shopContor : MonoBehaviour {

	public enum labelType {
		COIN,
		GEM,
		PROP,
	}

	public delegate void ShopHandler();
	public delegate void UpdateUIHandler(bool bShake);
	public delegate RewardMulti RewardMultiHandler(List<RewardInfo> list, bool toTable, bool showNow);

	// Fields rather than events: the UI managers test EnableEvt for null.
	public ShopHandler EnableEvt;
	public ShopHandler DisableEvt;
	public event UpdateUIHandler UpdateUICoin;
	public event UpdateUIHandler UpdateUIGem;
	public event UpdateUIHandler UpdateUIProp_Skill1;
	public event UpdateUIHandler UpdateUIProp_Skill2;
	public event UpdateUIHandler UpdateUIProp_Key1;
	public event RewardMultiHandler RewardMultiEvent;

	// Indexed by labelType.
	public GameObject[] pages;

	// One button per row of ShopBaseData.coinList, gemList and itemList.
	public GameObject[] coinButtons;
	public GameObject[] gemButtons;
	public GameObject[] itemButtons;

	public Transform propsPanel;

	public GameObject[] adButtons;
	public int adCoins = 100;
	public int adGems = 5;

	Dictionary<GameObject, ShopBaseData.ShopUnit> units = new Dictionary<GameObject, ShopBaseData.ShopUnit>();

	void Awake(){
		ShopBaseData data = gameManager.Instance != null ? gameManager.Instance._bdm._shopBaseData : SlotManager.Instance._bdm._shopBaseData;
		Bind(coinButtons, data.coinList);
		Bind(gemButtons, data.gemList);
		Bind(itemButtons, data.itemList);
	}

	void Bind(GameObject[] buttons, List<ShopBaseData.ShopUnit> list){
		for(int i = 0; i < buttons.Length; i++){
			units[buttons[i]] = list[i];
			UIEventListener.Get(buttons[i]).onClick = OnBuyClicked;
		}
	}

	void OnEnable(){
		if(EnableEvt != null)
			EnableEvt();
		OrderlyWindow.Opened(gameObject);
	}

	void OnDisable(){
		if(DisableEvt != null)
			DisableEvt();
		OrderlyWindow.Closed(gameObject);
	}

	public void setLabel(labelType type){
		for(int i = 0; i < pages.Length; i++){
			pages[i].SetActive(i == (int)type);
		}
	}

	/// <summary>
	/// Scrolls the prop page so the prop at offset is in view: 0 the wall, 865 the push board.
	/// </summary>
	public void MovePropsPanel(int offset){
		propsPanel.localPosition = new Vector3(-offset, propsPanel.localPosition.y, propsPanel.localPosition.z);
	}

	public void ForbiddenDailyADReward(){
		foreach(GameObject btn in adButtons){
			btn.SetActive(false);
		}
	}

	void OnBuyClicked(GameObject btn){
		ShopBaseData.ShopUnit unit = units[btn];
		DataManager dm = SaveDataManager.Instance._dataManager;
		if(unit.itemid == 6){
			// Gem packs: price is the IAP product.
			IAPManager.Instance.BuyIap((IAPManager.IapType)unit.price, delegate {
				dm.UpdateGemsNum(unit.num);
				Raise(UpdateUIGem);
			});
			return;
		}
		bool isKey = unit.itemid == 49;
		if(isKey && SwitchControl.Instance.bBuyKeyLimit && dm.dailyBuyKeyCnt_shopKey <= 0){
			Tooltip.Instance.ShowEasyTip("今日购买次数已用完！");
			return;
		}
		if((int)dm.gems < unit.price){
			setLabel(labelType.GEM);
			return;
		}
		if(isKey && SwitchControl.Instance.bBuyKeyLimit){
			dm.dailyBuyKeyCnt_shopKey--;
		}
		dm.UpdateGemsNum(-unit.price);
		Raise(UpdateUIGem);
		if(unit.itemid == 1){
			dm.UpdateCoinNum(unit.num);
			Raise(UpdateUICoin);
		}else if(unit.itemid == 8){
			dm.updateSkill1Num(unit.num);
			Raise(UpdateUIProp_Skill1);
		}else if(unit.itemid == 9){
			dm.updateSkill2Num(unit.num);
			Raise(UpdateUIProp_Skill2);
		}else if(isKey){
			dm.updateKey1Num(unit.num);
			Raise(UpdateUIProp_Key1);
		}
	}

	void Raise(UpdateUIHandler handler){
		if(handler != null)
			handler(true);
	}

	public void OnCoinADClicked(){
		ADManager.Instance.advertisement(ADManager.ADType.FromShopCoinPage, delegate { ADReward((int)EItemSpVaule.Coin1, adCoins); });
	}

	public void OnGemADClicked(){
		ADManager.Instance.advertisement(ADManager.ADType.FromShopGemPage, delegate { ADReward(RewardMulti.GemId, adGems); });
	}

	/// <summary>
	/// The reward popup credits the reward; the day's shop ad count goes up.
	/// </summary>
	void ADReward(int itemid, int count){
		List<RewardInfo> rewards = new List<RewardInfo>();
		RewardInfo info = new RewardInfo();
		info.type = itemid;
		info.count = count;
		rewards.Add(info);
		if(RewardMultiEvent != null)
			RewardMultiEvent(rewards, false, true);
		SaveDataManager.Instance._dataManager.UpdataDailyADRewardNum_shop(1);
	}
}
