/*
 * Runs the core play loop. A touch fires a coin from the hero toward the touched column. Items
 * destroyed in table areas are turned into currency, skill charge, combos, rewards, tips and
 * effects. The component acts as a scene singleton through Instance, which is set in Awake; it
 * adds SkillManager in Awake, then CoinRecover and SuitRewardRecover in Start after initSelf
 * subscribes to the EasyTouch events that OnDestroy removes. Persistent values live in
 * gameManager's data manager; this class keeps the fire timer, launch count and current combo
 * number.
 */
using UnityEngine;

//游戏逻辑控制管理器
public class logicManager : MonoBehaviour {
	public float CoinSpawnTimer;//金币发射间隔计时器
	/// <summary>
	/// After each shot the timer restarts from this value instead of 0, so a positive offset
	/// shortens the wait before the next shot.
	/// </summary>
	public float CoinSpawnTimerOffset;//发射间隔（此间隔闪变时才能发射金币）

	public int force;//金币发射力度
	public float timeJG;//点屏幕射金币的间隔时间

	public int launchNum;//金币发射成功的次数

	private gameManager _gm;
	public GameObject coinPfb;
	public GameObject heroParent;
	public GameObject hero1;

	public Transform comboDropDummy_parent;
	/// <summary>
	/// Five drop points, refilled by startCombo each time; the length must stay 5 to match
	/// Random.Range(0, 5) there.
	/// </summary>
	public Vector3[] comboDropDummy = new Vector3[5];

	/// <summary>
	/// Current combo step. It is loaded from gameManager in initSelf and pushed back through
	/// setComboNum whenever it changes.
	/// </summary>
	public int comboNum;

	public SkillManager      _sm;
  public SuitRewardRecover _suitReward;
  public CoinRecover       _coinRecover;

	/// <summary>
	/// Set in Awake, so if several instances exist the last one to wake wins.
	/// </summary>
	static logicManager me = null;

	/// <summary>
	/// resolveDestroyedCoin has no branch for map or none, so objects in those areas are only
	/// destroyed, with no reward.
	/// </summary>
	public enum coinDestroyAreaType{
		main = 0,//主区域，三面墙之一。接收金币掉落，随机生成物。
		twoFlanks = 1,//两侧区域，两面底墙。接收随机生成物的掉落，金币、连击的掉落。金币只有计算数额的作用。
		map = 2,//地图区域，海浪底墙。击退随机生成物和大BOOS
    none = 3
	}

	private Transform  temp;

  //双侧区域摧毁的金币奖励合成时的百分比
	private int twoFlanksDestroyCoin_proportion = 10;

	// Use this for initialization
	private void Awake () {
		// Assigned in Awake so other components can use Instance from their own Start.
		me = this;
		// Added in Awake because EOnTouch and progressMainDestroyedCoin read _sm.
		_sm = gameObject.AddComponent<SkillManager>();
	}

	public static logicManager Instance{
		get{return me;}
	}

	private void Start () {
		// Runs before the recover components are added, and depends on gameManager.Instance
		// already being set.
		initSelf();
    _coinRecover = gameObject.AddComponent<CoinRecover>();
    _suitReward = gameObject.AddComponent<SuitRewardRecover>();
  }

	private void OnDestroy(){
		// Removal with a new delegate works because delegates compare equal by target and method.
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler (EOnTouch);
		EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler (hero1WaitAttackAnima);
    CancelInvoke("AdvertiseDelay");
  }

	public void initSelf(){
		_gm = gameManager.Instance;
		comboNum = _gm.getCombonum ();
		// These overwrite any inspector values for force and timeJG.
		force = 3333;
		timeJG = 0.2f;

		EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler (EOnTouch);
		EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler (hero1WaitAttackAnima);
	}

  private void hero1WaitAttackAnima(Gesture g)
  {
  }

  public void CancelAvertiseDelay()
  {
    // Runs only while the ADCanceled flag is 0. Each call cancels the pending AdvertiseDelay and
    // schedules it 15 s out, so the ad shows only after 15 s without a touch.
    if (gameManager.Instance._dataManager.ADCanceled == 0)
    {
      CancelInvoke("AdvertiseDelay");
      Invoke("AdvertiseDelay", 15);
    }
  }

    private void AdvertiseDelay()
    {
        ADManager.Instance.advertise();
    }

  // Update is called once per frame
  void Update () {
		CoinSpawnTimer += Time.deltaTime;//计算发射金币间隔时间

		//android回退键函数
		if (Input.GetKeyDown(KeyCode.Escape) && PlatformInterface.getInstance().isChannelExit())
        {
			PlatformInterface.getInstance ().channelExit ();
		}
   
    }

	private void EOnTouch(Gesture g){
		if (CoinSpawnTimer > timeJG) {//间隔大于0.2秒可发射
			// && binds tighter than ||, so hero 0 needs at least 1 coin, hero 1 needs at least 5,
			// and an active skill fires regardless of coins.
			if (_gm.getCoin () > 0 && _gm._hero == 0 || _gm.getCoin () >4 && _gm._hero == 1 || _sm.blnSkilled == true) {

				// Reusing the main object's screen height and depth means only the touch's x
				// steers the aim.
				Vector3 mainScreenPos = Camera.main.WorldToScreenPoint (_gm._maingame.transform.position);
				Vector3 aimPos = Camera.main.ScreenToWorldPoint (new Vector3 (g.position.x, mainScreenPos.y, mainScreenPos.z));//取屏幕触点与猫耳点的屏幕坐标，并将Y值转换为猫耳触点屏幕坐标的Y值
				// The spawned item id comes from the skill manager's _Vcoin; it is spawned at the
				// origin and moved to the hero below.
				GameObject c = _gm._itemManager.Spawn ((int)_sm._Vcoin, Vector3.zero, true).gameObject;
                Transform cSkillEff = c.GetComponent<ItemUnit>()._skillCoinEff;
                
                // Coins are charged, equal to the item's addCoinNum, only when no skill is active;
                // during a skill the coin shows its skill effect instead.
                if (!_sm.blnSkilled)
                {
                    _gm._dataManager.UpdateCoinNum(-1 * c.GetComponent<ItemUnit>().addCoinNum);
                }
                else
                {
                    if(cSkillEff) cSkillEff.gameObject.SetActive(true);
                }
                
				// Both drop checks run once per fired coin, before the coin display refresh.
				CheckDropLimitItem();
				CheckDropFreeLaba();

				// 放在掉落金币之后
				UIManagerForMainScene.Instance.updateCoinsNumShow(false);

				// Counts only shots that actually fired.
				launchNum += 1;

				
				c.transform.position = heroParent.transform.position;

				Vector3 aimOffset = aimPos - heroParent.transform.position; //发射点于发射目标点的距离（射线长度）
				// The force grows with distance: an offset of 2 units times 3333 gives 6666 along
				// the aim.
				c.GetComponent<Rigidbody> ().AddForce (aimOffset*force);//添加金币弹出力

				CoinSpawnTimer = CoinSpawnTimerOffset;//计时器归零

        UIManagerForMainScene.Instance.HideMenuBars();

      } else {
				// 判断在无金币时的显示逻辑

				CheckActionWhenNoCoin ();

			}
		}

		// Every touch postpones the ad, whether or not a coin was fired.
		CancelAvertiseDelay ();
	}

	public void CheckActionWhenManyCoin()
	{
		UIManagerForMainScene.Instance.UpdateTransStageButton ();
	}

	public void CheckActionWhenNoCoin()
	{
		// Same thresholds as EOnTouch, but hero 0 reads the coin count straight from the data
		// manager.
		if ((int)_gm._dataManager.coins > 0 && _gm._hero == 0 || _gm.getCoin () >4 && _gm._hero == 1) {
			// Nothing to do
		} else {
			// Libaoa
			if (_gm._dataManager.gift4FstNoCoin [_gm._hero] == 0) {

				// When ordered windows are pending, the action is queued to run after them instead
				// of overlapping them.
				if (UIManagerForMainScene.Instance.HasOrderlyWindowToShow ()) {
					UIManagerForMainScene.Instance.AddAfterWndAction (ShowGift4FirstNoCoin);
				} else {
					ShowGift4FirstNoCoin ();
				}
			} else {
				if (UIManagerForMainScene.Instance.HasOrderlyWindowToShow ()) {
					UIManagerForMainScene.Instance.AddAfterWndAction (ShowLibao_1RMB);
				} else {
					ShowLibao_1RMB ();
				}
			}
		}
	}

	// 后继窗口动作

	/// <summary>
	/// 显示一级关卡金币用完时赠送礼盒的逻辑
	/// </summary>
	private void ShowLibao_1RMB(){
		// With the PopGift switch on, the gift window is shown and the no-coin tip is hooked to
		// its disable event, so the tip appears once that window closes.
		if (NetManager.Instance.SwitchState (NetSevSwitchType.PopGift)) {
			
			UIManagerForMainScene.Instance.ShowCWLibao();
      UIManagerForMainScene.Instance.libao_CW.GetComponent<DisableEvent>().DisableEvt += ShowNoCoinTip;
		} else {
			ShowNoCoinTip ();
		}
	}

  private void ShowNoCoinTip()
  {
    Tooltip.Instance.ShowTip(Words.NotEnoughCoin, TooltipType.Button_toShop);
    // Unsubscribes itself so the tip is not shown again on a later close.
    UIManagerForMainScene.Instance.libao_CW.GetComponent<DisableEvent>().DisableEvt -= ShowNoCoinTip;
  }

	/// <summary>
	/// 第一次金币用完的提示
	/// </summary>
	private void ShowGift4FirstNoCoin(){
		// Heroes other than 0 and 1 get no tip.
		if (_gm._hero == 0) {
      Tooltip.Instance.ShowTip(Words.Gift4FstNoCoinInStage1, TooltipType.Gift4FstNoCoin);
    } else if (_gm._hero == 1) {
      Tooltip.Instance.ShowTip(Words.Gift4FstNoCoinInStage2, TooltipType.Gift4FstNoCoin);
    }
	}


	/// <summary>
	/// 第一次无金币的赠送动作
	/// 奖励钻石
	/// </summary>
	public void Gift4FirstNoCoin(){
		// Hero 0 receives gems and its flag is set here; any other hero receives coins, and its
		// flag is set inside AddUserCoins4FstNoCoin.
		if (gameManager.Instance._hero == 0) {
			_gm._gemManager.GiftGems ();
			_gm._dataManager.gift4FstNoCoin [_gm._hero] = 1;
		} else {
			GetHintManager.Instance.ShowHint_300Coins ();
			AddUserCoins4FstNoCoin ();
		}
	}

	/// <summary>
	/// 第一次无金币的赠送动作
	/// 奖励300金币
	/// </summary>
	private void AddUserCoins4FstNoCoin(){

		// The gift amount is looked up per hero.
		_gm._dataManager.UpdateCoinNum (_gm._dataManager.giftCoinNum_NoCoin[_gm._hero]);
		_gm._dataManager.gift4FstNoCoin [_gm._hero] = 1;

		UIManagerForMainScene.Instance.updateCoinsNumShow(true);
	}

    public void TeachBossReward()
    {
        if (UIManagerForMainScene.Instance.HasOrderlyWindowToShow())
        {
            UIManagerForMainScene.Instance.AddAfterWndAction(ShowTeachBossRewardTip);
        }
        else
        {
            ShowTeachBossRewardTip();
        }
    }

    private void ShowTeachBossRewardTip()
    {
        Tooltip.Instance.ShowTip(Words.TeachBossRewardInfo, TooltipType.TeachBossReward);
    }

  void CheckDropLimitItem()
  {
    // Rolls at most once per call. With a threshold of 100 and dropCoins at 250, one roll happens,
    // 150 is left, and the next shot rolls again.
    if (_gm._dataManager.dropCoins >= _gm._bdm._otherBaseData.NeedCoinsForLimitItem)
    {
      // Integer Random.Range excludes its maximum, so r falls in 1..100.
      int r = Random.Range(1, 101);
      int[] limitItem = _gm._bdm._otherBaseData.DropLimitItemData(r);
      // A null result means this roll drops nothing, but the threshold is still deducted below.
      if (limitItem != null)
      {
        _gm._itemManager.SpawnLimtItemSp(limitItem[0], limitItem[1], 1);
      }
      _gm._dataManager.dropCoins -= _gm._bdm._otherBaseData.NeedCoinsForLimitItem;
    }
  }

  void CheckDropFreeLaba()
  {
    if (_gm._dataManager.dropCoinsForLaba >= _gm._bdm._otherBaseData.NeedCoinsForFreeLaba)
    {
      int r = Random.Range(1, 101);
      // The first free item is guaranteed while is1stFreeLaba is 0; after that it drops only when
      // r is within NeedCoinsForFreeLabaProp.
      if (r <= _gm._bdm._otherBaseData.NeedCoinsForFreeLabaProp || _gm._dataManager.is1stFreeLaba == 0)
      {
        _gm._dataManager.is1stFreeLaba = 1;
        _gm._itemManager.SpawnFreeBoardSp(53, true);
      }
      // The threshold is deducted whether or not anything spawned.
      _gm._dataManager.dropCoinsForLaba -= _gm._bdm._otherBaseData.NeedCoinsForFreeLaba;
    }
  }

	//进度条增加硬币
	public void progressMainDestroyedCoin(ItemUnit item)
  {
    // The timer text and free board are separate objects tied to the item and are destroyed with
    // it.
    if (item == null) return;

    if (item._timerText != null)
      GameObject.Destroy(item._timerText.gameObject);

    if (item._freeBoard != null)
      GameObject.Destroy(item._freeBoard.gameObject);


    // Types other than those listed earn nothing here.
    switch (item.coinType)
    {
      case EItemType.Coin:
      case EItemType.VCoin:
        int addCoinNum  = item.addCoinNum;
        int addCoinSore = item.addCoinScore;

        _gm._dataManager.UpdateCoinNum(addCoinNum);
        _gm._dataManager.updateDailyCoinNum(addCoinNum);
        UIManagerForMainScene.Instance.updateCoinsNumShow(true);

        // play anima
        EffectManager.Instance.PlayAddCoin();

        //技能1
        for (int i = 0; i < 3; i++)
        {
          // Unowned skills are skipped, and so is the skill currently running.
          if (_gm._dataManager.ownSkill[i] == 0) continue;
          if (_sm.blnSkilled && _sm._currHeroSkill == i) continue;
          // Charging by 1 happens only for owned skills while no skill is active.
          if (_gm._dataManager.ownSkill[i] == 1 &&
            _sm.blnSkilled == false)
          {
            bool enabled = _gm._dataManager.UpdateHeroSkillValue(1, i);
            // The gauge shows 1 minus CalcHeroSkill, and the button is enabled when
            // UpdateHeroSkillValue reports the skill ready.
            UIManagerForMainScene.Instance.UpdateHeroSkillState(1 - _gm._dataManager.CalcHeroSkill(i), i);
            UIManagerForMainScene.Instance.UpdateHeroSkillButton(enabled, i, true);

            // When a skill becomes ready before the first-boss teach view is finished, the
            // teaching boss is started as a coroutine on this component.
            if (enabled && TeachManager.Instance.IsViewTeachFinished(TeachType_View.FirstBoss) == false)
            {
              StartCoroutine(gameManager.Instance._monsterManager.CreateBossForTeach());
            }
          }
        }

        // The item's score goes to the current hero's experience.
        _gm._dataManager.UpdateEXP(addCoinSore,_gm._hero);

        // Coin4 also grants one gem on top of its coins.
        if (item.coinSpVaule == EItemSpVaule.Coin4)
        {
          _gm._dataManager.UpdateGemsNum (1);
          UIManagerForMainScene.Instance.updateGemNumShow (true);
          EffectManager.Instance.PlayAddChip ();
        }

        if (item.coinSpVaule == EItemSpVaule.Coin5 ||
          item.coinSpVaule == EItemSpVaule.Coin6 ||
          item.coinSpVaule == EItemSpVaule.Coin7)
        {
          TeachManager.Instance.ShowTeachView (TeachType_View.CoinChangeValue);
        }

        break;
      case EItemType.SCoin:
        // Any SCoin other than SCoin1 counts toward skill 2.
        if (item.coinSpVaule == EItemSpVaule.SCoin1)
        {
          _gm._dataManager.updateSkill1Num(1);
          UIManagerForMainScene.Instance.updateSkill1NumShow(true);
        }
        else
        {
          _gm._dataManager.updateSkill2Num(1);
          UIManagerForMainScene.Instance.updateSkill2NumShow(true);
        }
        break;
			case EItemType.Key:
				// Keys other than Key1 and Key2 add nothing.
				if (item.coinSpVaule == EItemSpVaule.Key1) {
					_gm._dataManager.updateKey1Num (1);
					UIManagerForMainScene.Instance.updateKey1NumShow (true);
				} else if (item.coinSpVaule == EItemSpVaule.Key2) {
					_gm._dataManager.updateKey2Num (1);
					UIManagerForMainScene.Instance.updateKey2NumShow (true);
				}
				break;
      case EItemType.Chest:
        // Chests are counted per type and also toward the daily chest total.
        _gm._dataManager.updateChestNum(item.coinSpVaule, 1);
        _gm._dataManager.updateDailyGetBaoXiangNum(1);
        UIManagerForMainScene.Instance.UpdateTotalChestShow();
        UIManagerForMainScene.Instance.box.updateItemState();
        break;
    }
  }

	//处理被撞击金币
	public void resolveDestroyedCoin(GameObject coinObj,coinDestroyAreaType type){
    ItemUnit item = coinObj.GetComponent<ItemUnit>();
    if (item == null) return;

    if (item._timerText != null)
      GameObject.Destroy(item._timerText.gameObject);

    if (item._freeBoard != null)
      GameObject.Destroy(item._freeBoard.gameObject);

    switch (type)
    {
      case coinDestroyAreaType.main:
        {// 一般处理区
          Vector3 temp = item.transform.position;
          // The effect uses the item's x but a fixed y of 15 and z of 70.
          Vector3 pos = new Vector3(temp.x, 15, 70);
          EffectManager.Instance.PlayEffect(EffectManager.EffectType.EFFSEN_coindown, pos, 2);

          switch (item.coinType)
          {
            case EItemType.Coin:
            case EItemType.VCoin:
            case EItemType.SCoin:
            case EItemType.Key:
            case EItemType.Chest:
              // SCoin opens the right bar, Key and Chest open the left bar, and all five types
              // show a pickup hint.
              if (item.coinType == EItemType.SCoin)
              {
                UIManagerForMainScene.Instance.ShowRightBar();
                UIManagerForMainScene.Instance.BarShowingForGetHint = true;
              }
              else if (item.coinType == EItemType.Key || item.coinType == EItemType.Chest)
              {
                UIManagerForMainScene.Instance.ShowLeftBar();
                UIManagerForMainScene.Instance.BarShowingForGetHint = true;
              }
              GetHintManager.Instance.ShowHint(item);
              break;
            case EItemType.Combo:
              bool chainRestarted;
              // startCheckCombo returns true only when it has already restarted the chain;
              // otherwise the count advances and the next combo item drops.
              chainRestarted = startCheckCombo();
              if (!chainRestarted)
              {
                // The += updates the field first, so setComboNum receives the new count.
                _gm.setComboNum(comboNum += 1);
                startCombo();//开始连击，从掉落nums
              }

              EffectManager.Instance.ShowComboEffect(0.5f);
              gameManager.Instance._dataManager.updateDailyGetComboNum(1);
              TeachManager.Instance.ShowTeachView(TeachType_View.GetCombo);
              break;
            case EItemType.CrystalBall:
              // Ball1 adds an item spin and Ball2 a gem spin; other ball values add nothing.
              if (item.coinSpVaule == EItemSpVaule.Ball1)
              {
                UIManagerForMainScene.Instance.spin.AddItem(TurnplateType.Item);
              }
              else if (item.coinSpVaule == EItemSpVaule.Ball2)
              {
                UIManagerForMainScene.Instance.spin.AddItem(TurnplateType.Gem);
              }
              break;
            case EItemType.Egg:
              UIManagerForMainScene.Instance.OpenEgg(item);
              break;
            case EItemType.Gem:
              _gm._gemManager.GetGem(item);
              break;

            case EItemType.LABA:
              // Each LABA adds 3 free spins.
              _gm._dataManager.updateFreeLabaNum(3);
              break;
          }
          // A sound plays for every item that lands in the main area, including types the switch
          // skips.
          PlaySoundByType(item.coinType);
        }
        break;
      case coinDestroyAreaType.twoFlanks:
        // Only plain coins feed the calc pool here; a Combo falling at the sides breaks the chain
        // back to 1 and drops a fresh combo item.
        if (item.coinType == EItemType.Coin)
        {
          int addCoinNum = item.addCoinNum;
          _gm._dataManager.updateCalcPoolCoins(addCoinNum);
        }
        else if (item.coinType == EItemType.Combo)
        {
          resetCombo();
          startCombo();
        }
        break;
    }

    // Every area type ends here, but an object without ItemUnit returns early and is not
    // destroyed.
    _gm.DestroyObj (coinObj);
	}

  private void PlaySoundByType(EItemType type)
  {
    switch (type)
    {
      case EItemType.Coin:
      case EItemType.VCoin:
      case EItemType.SCoin:
      case EItemType.Combo:
        // Coins and combo items share the coin sound; all other types use the special sound.
        SoundManager.Instance.PlaySoundOverlap(SoundType.game_getcoin, false);
        break;

      default:
        SoundManager.Instance.PlaySoundOverlap(SoundType.game_getspecial, false);
        break;
    }
  }

	private void startCombo(){//开始连击
		for (int i = 0; i < comboDropDummy.Length; i++) {
			// Drop points sit at x = 10, 6, 2, -2, -6 with y 53 and z 29.
			comboDropDummy [i] = new Vector3 (10 - (i * 4), 53, 29);
		}

		int randomNum = Random.Range (0, 5);
		// The item id follows the combo step: comboNum 1 spawns id 10 and comboNum 3 spawns id 12.
		GameObject p = _gm._itemManager.Spawn(10 + comboNum -1, Vector3.zero, true).gameObject;//生成连击道具
		p.transform.position = new Vector3 (comboDropDummy [randomNum].x, comboDropDummy [randomNum].y, comboDropDummy [randomNum].z);
        p.transform.localScale = Vector3.one * 1.5f;
	}

	private bool startCheckCombo(){
    OtherSettingBaseData osb = _gm._bdm._otherBaseData;

    // When there is no reward unit for this step, nothing is given and the chain keeps counting.
    OtherSettingBaseData.ComboUnit cUnit = osb.GetComboUnitByIndex(comboNum);
    if (cUnit == null) return false;

    // At firstComboNum the reward is given only while is1stCombo is true, and the flag is then
    // cleared; later chains reaching this step get nothing.
    if(comboNum == osb.firstComboNum)
    {
      if (_gm._dataManager.is1stCombo == false) return false;
      else _gm._dataManager.Update1stCombo(false); 
    }

    // Spawns num copies of the unit's item at the table centre.
    _gm._itemManager.SpawnMultiple(cUnit.itemid, cUnit.num, SpawnPosType.POS_TableCenter_together, 0.2f);
    
    // The hint receives whether the reward item id is 1.
    GetHintManager.Instance.ShowComboReward(cUnit.itemid == 1);

    if(comboNum == 20)
    {// 20 次 Combo 之后召唤掠食者一击必杀
      _gm.startSkillWall();

      // The chain is reset to 1 and restarted, and true tells resolveDestroyedCoin not to advance
      // the count again.
      resetCombo();
      startCombo();
      return true;
    }

    return false;
	}
	
	private EItemSpVaule randomEgg(){
		int[] probs;

		// probs holds cumulative thresholds checked against r in 1..100.
		probs = _gm._bdm._otherBaseData.eggProbs;
		int r = Random.Range (1, 101);
		int index = -1;
		for (int i = 0; i < probs.Length; i++) {
			// The first threshold at or above r wins: with {50, 80, 100}, r = 65 gives index 1.
			if (r <= probs [i]) {
				index = i;
				break;
			}
		}

		// The index offsets Egg1 for hero 0 or Egg11 otherwise; if r exceeds every threshold, the
		// offset is -1.
		if (_gm._hero == 0)
			return EItemSpVaule.Egg1 + index;
		else
			return EItemSpVaule.Egg11 + index;
	}

	/// <summary>
	/// 套装相关 begin
	/// </summary>
	public int SuitMixedCount( int level){
		int result = 0;
		// Heroes other than 0 and 1 count as 0.
		if (_gm._hero == 0) {
			result = _gm._dataManager.Hero0Suit [level];
		} else if (_gm._hero == 1) {
			result = _gm._dataManager.Hero1Suit [level];
		}

		return result;
	}

	public int RandomSuitTid(){
		int tier = 0;

		int mixedCount = SuitMixedCount (0);
		// Tier stays 0 unless the hero's level-0 suit count is positive, and then it has a 1-in-2
		// chance of becoming 1.
		if (mixedCount > 0) {
			int rate = Random.Range (0, 2);
			if (rate == 1) {
				tier = 1;
			}
		}

		return tier;
	}

	public int RandomSuitIndex(int hero, int level, int star){
		
		OpenEggBaseData.OpenEggProbUnit[] probs = _gm._bdm._openEggBaseData.getStarOpenEggProb(hero, level, star);
		int index = -1;

		if (index == -1) {
			// Same cumulative pick as randomEgg; -1 is returned when r exceeds every entry.
			int r = Random.Range(1, 101);
			for (int i = 0; i < probs.Length; i++) {
				if (r <= probs[i].prob) {
					index = i;
					break;
				}
			}
		}

		return index;
	}


	/// <summary>
	/// 随机掉落一个套装
	/// </summary>
	public SuitBaseData.SuitUnit RandomSuit(ItemUnit egg){
		if (egg == null) {
			Debug.LogWarning ("logicManager : RandomSuit  error!");

			return null;
		}

    int tier = this.RandomSuitTid();

    int level = -1;
		// Egg values not listed leave level at -1.
		switch (egg.coinSpVaule) {
		case EItemSpVaule.Egg1:
		case EItemSpVaule.Egg11:
			level = 0;
			break;
		case EItemSpVaule.Egg2:
		case EItemSpVaule.Egg12:
			level = 1;
			break;
		case EItemSpVaule.Egg3:
		case EItemSpVaule.Egg13:
			level = 2;
			break;
		default:
			break;
		}

		// 这个找出的是一个稀有度下没有获取过的永久套装
		int realHero = -1;
    int realIndex = -1;

    OpenEggBaseData.OpenEggProbUnit[] probs = _gm._bdm._openEggBaseData.getStarOpenEggProb (0, tier, level);
    // The search only succeeds when SuitMixedCount for this tier is 0; otherwise the loop finds
    // nothing and the random fallback below is used.
    int count = SuitMixedCount(tier);
    for (int i = 0; i < probs.Length; i++) {
      if (count == 0 && UIManagerForMainScene.Instance.collectionScreenMgr.collectionSuitManager.SuitCount (0, tier,level, i) <= 0){
        realIndex = i;
        realHero = 0;
        break;
      }
    }

		if (realIndex == -1) {
			// 这个找出的是一个稀有度下随机的哪个英雄的哪个套装 100%
			realHero = Random.Range (0, 2);
			realIndex = RandomSuitIndex (realHero, tier, level);
		}

		return _gm._bdm._suitBaseData.getSuitUnit(realHero, tier, level, realIndex);
	}

  private void resetCombo()
  {
    // A reset chain restarts at step 1, not 0, so the next combo item is id 10.
    comboNum = 1;

    _gm.setComboNum(comboNum);
  }



  /// <summary>
  /// 根据抽卡机随机出来的结果做该有的操作
  /// </summary>
  ///
  public void resolveFruitMachineResult(int result, int fixedEgg){
    // -1 means no result. Values outside 0..9 still play the effect and sound but spawn nothing.
    if (result != -1) {
      
      EffectManager.Instance.PlayFruitEffect();
      SoundManager.Instance.PlaySoundOverlap(SoundType.sys_slotsuccess, false);

      switch (result) {
      case 0:
				_gm._itemManager.SpawnMultiple (6, 5, SpawnPosType.POS_TableCenter_together, 0.2f);//金币连击插空
        break;
      case 1:
        _gm._itemManager.SpawnMultiple (1, 25, SpawnPosType.POS_TableCenter_together, 0.2f);//金币插空
        break;
      case 2:
        // Range excludes 6, so 3 to 5 coins change.
        int coinNum = Random.Range(3, 6);
        _gm._itemManager.RandomCoinsToChange(coinNum, CoinChangeType.ToLong);
        EffectManager.Instance.PlayUplineEffect ();

        break;
      case 3:
        _gm._itemManager.SpawnSp((int)EItemSpVaule.Key2, true);
        break;
      case 4:
                
        // JacketpotEffect starts after 1 s, and Jacketpot pays out 4 s into the 5 s effect, so 5 s
        // after this call.
        JacketpotEffectDelay (1f);//1秒延迟

        break;
      case 5:
                {// 随机生成一个金蛋
									// A non-negative fixedEgg forces that teaching egg; otherwise
									// the egg comes from randomEgg's weighted roll.
									if (fixedEgg >= 0)
									{
										_gm._itemManager.SpawnTeach(fixedEgg, true);
									}
									else
									{
										_gm._itemManager.SpawnSp((int)randomEgg(), true);
									}
                }
                break;
      case 6:
        _gm._itemManager.SpawnSp((int)EItemSpVaule.Ball1, true);
        break;
      case 7:
        _gm._itemManager.SpawnSp((int)EItemSpVaule.Ball2, true);
        break;
      case 8:
                {

                    mapManager.Instance._shakeTable.Begin(true, 1.0f);
                    mapManager.Instance.PlayShakeTable();
                    // The reward, 30 of item 1, drops 3 s after the shake starts.
                    Invoke("ShakeTableReward", 3f);
                break;
                }
      case 9:
                mapManager.Instance.SkillWall_fromSystem();
                break;
      }
    }
  }


    public void ShakeTableReward() {
        gameManager.Instance._itemManager.SpawnMultiple(1, 30, SpawnPosType.POS_TableCenter_together, 0.2f);
    }

    public void JacketpotEffectDelay(float delay){
		Invoke ("JacketpotEffect", delay);
	}

	private void JacketpotEffect(){
		float duration = 5f;

		EffectManager.Instance.PlayCongratulations (duration);
		SoundManager.Instance.PlaySoundOverlap (SoundType.sys_jackpotget, false);

		Invoke ("Jacketpot", duration - 1f);
	}

	private void RiseWallDelay(){
    mapManager.Instance.SkillWall_fromSystem();
	}

	public void Jacketpot(){
		// The current hero's pool is truncated to int and cleared before spawning.
		int val = (int)(_gm._dataManager.poolCoins [_gm._hero]);
		_gm._dataManager.poolCoins [_gm._hero] = 0;
		
    // Integer division drops the remainder: a pool of 1005 at a rate of 10 spawns 100 coins.
    _gm._itemManager.SpawnMultiple_tableCenter777(1, val / _gm._bdm._otherBaseData.CoinRate [_gm._hero]);
		UIManagerForMainScene.Instance.updateCoinsNumShow (true);
		// The pool is refilled to the hero's default right after paying out.
		_gm._dataManager.updatePoolCoins (_gm._bdm._otherBaseData.defaultCoinsForRewardPool [_gm._hero], _gm._hero);

		// If the teach view is shown, queued after-window actions wait; otherwise they run now.
		if (TeachManager.Instance.ShowTeachView (TeachType_View.GetJackpot)) {
			// 展示辅助窗口
		} else {
			UIManagerForMainScene.Instance.CheckAfterWndAction ();
		}

	}

    public void uplevelReward(int[][] reward){
        for (int i = 0; i < reward.Length; i++) {
			// Each reward row is read as {item id, count}.
			_gm._itemManager.SpawnMultiple(reward[i][0], reward[i][1], SpawnPosType.POS_TableCenter_together, 0.2f);
		}

	}

	public void UpdateSuitReward(bool isEnable, int offsetValue, int hero, int index){
    // 数值不能放在一起，否则技能节点会同时变
		_gm._dataManager.UpdateHECHENGSuitData (hero, offsetValue, index);
		UIManagerForMainScene.Instance._heroSkillButton[hero].gameObject.SetActive (true);
		UIManagerForMainScene.Instance.UpdateHeroSkillState (1 - _gm._dataManager.CalcHeroSkill (hero), hero);

    // Only index 1 refreshes the hero's suit reward timer, using the saved HeroSuitRewardTimer.
    if (index == 1)
    {
      this._suitReward._slist[hero].UpdateData(isEnable, gameManager.Instance._dataManager.HeroSuitRewardTimer[hero]);
    }
  }
}
