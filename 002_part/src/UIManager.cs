/*
 * Drives the slot screen's HUD: the coin, gem, level, jackpot and free-spin counters, the spin and
 * stop buttons, the reward-coin animations, the in-app purchase callbacks, and a queue that opens
 * orderly windows one at a time. Awake keeps one UIManager instance. Start reads the shared
 * DataManager from SaveDataManager, paints the counters and subscribes to shop, foundation,
 * network-switch and dynamic-number events, so many handlers run later on those callers'
 * schedules. Experience flows from UpdateExp to UpdateLevel to UpdataLvlProgress, which animates
 * the level slider with a repeating invoke and applies each level-up as the bar wraps. Loaders for
 * the tbl_3rdsolt and tbl_3rdsolt_item CSV tables skip three header lines and stop at the first
 * short row; a row class for tbl_CheatBook follows them.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Scene singleton reached through Instance; its GameObject and widget fields are assigned in the
/// inspector and read without null checks.
/// </summary>
public class UIManager : MonoBehaviour {
    public GameObject main;
    public GameObject spinStart;
    public GameObject spinFree;
    public GameObject stopBtn;
    public GameObject stopBtn_auto;
    public UILabel spinLabel;
    public GameObject autoList;
    public SlotBet slotBet;

    public Transform numFreeCount;
    public Transform coins;
    public Transform gems;
    public numIcon coinNumIcon;
    public numIcon gemNumIcon;

    public Transform level;
    public UISlider lvlProgress;
    public Transform progress;
    public Transform rewardCoins;
    public GameObject rewardCoinBar;

    public Transform poolCoins;
    public Transform jackpotTarget;
    public Transform jackpotcurr;

    public Transform autoPlayTimes;

    public shopContor shop;
    public GameObject rewardMultiPrefab;
    public Cashprize cashprize;

    public Animator jackpotChartor;
    public delegate void SpinClickedHandler();
    /// <summary>
    /// Raised only by onSpinButtonClicked, which also closes the auto-spin list.
    /// </summary>
    public event SpinClickedHandler SpinClickedEvent = null;
    public delegate void AutoSpinClickedHandler(int count);
    /// <summary>
    /// Receives the auto-spin count, which is one less than the number shown on the chosen button.
    /// </summary>
    public event AutoSpinClickedHandler AutoSpinClickedEvent = null;

    //libao
    public GameObject btn_libao1;
    public GameObject libao_CW;
    public GameObject libao_6zhe;
    public GameObject libao_7zhe;
    public GameObject libao_8zhe;
    public GameObject newCodeFalg;

    public SlotHelp slotHelp;

    ///////////////////////////////////
    //如果游戏运行时数据独立于存档数据，将其另存为变量
    DataManager _dataManager;
    /// <summary>
    /// Index into the per-hero arrays of DataManager (level, exp, poolCoins); Start sets it to 2
    /// only when SaveDataManager exists.
    /// </summary>
    int _hero;


    //天赋相关
    public foundationControl foundationCtl;
    public GameObject foundationMsg;

    /// <summary>
    /// Filled in Start with each auto-spin button and the integer parsed from its label text.
    /// </summary>
    private Dictionary<GameObject, int> autoSpinMap = new Dictionary<GameObject, int>();

    /// <summary>
    /// Set by the first Awake; any later UIManager destroys its own GameObject instead.
    /// </summary>
    private static UIManager me;
    public static UIManager Instance { get { return me; } }
    int nowCoins;
    int newCoins;
    /// <summary>
    /// Target fill fraction for the last, partial pass of the level bar.
    /// </summary>
    float newProgressValue;
    /// <summary>
    /// Number of full-bar wraps, one per level-up, that DynamicUpdataProgress still has to play
    /// before it heads for newProgressValue.
    /// </summary>
    int toEndCount;

    TweenScale tsCoinBar;
    TweenPosition tpCoinBar;

    //dynamic numbers
    DynamicAddNum dynamicNum_userCoin;
    DynamicAddNum dynamicNum_rewardCoin;
    /// <summary>
    /// Reward total saved by ShowGetHint; DynamicUpdateRewardCoin adds it to the counter value when
    /// factor is not positive.
    /// </summary>
    int rewardCoinCount;


    //cashprize tweenscale
    TweenScale cashprizeTS;
    //libao
    TweenScale tsCWLibao;

    //windows show orderly
    private List<OrderlyWindow> windowList = new List<OrderlyWindow>();
    /// <summary>
    /// While this or currShowNormalWnd is non-null, no queued window is opened.
    /// </summary>
    private GameObject currShowOrderlyWnd = null;
    private GameObject currShowNormalWnd = null;

    /// <summary>
    /// Run in FIFO order, one action each time the window queue is found empty.
    /// </summary>
    private List<System.Action> AfterWndShowActions = new List<System.Action>();

    void Awake() {
        if (me == null) me = this;
        else if (me != this) Destroy(gameObject);
    }

    void Start() {
        autoList.SetActive(false);
        // Pressing spinStart starts the one-second hold timer for the auto-spin list; releasing
        // cancels it.
        UIEventListener.Get(spinStart).onPress = onSpinButtonPressed;
        stopBtn.SetActive(false);
        stopBtn_auto.SetActive(false);
        foreach (UIButton autoButton in autoList.GetComponentsInChildren<UIButton>(true)) {
            UIEventListener.Get(autoButton.gameObject).onClick = onAutoSpinBtnClicked;
            // A button labelled "10" maps to 10; a label that is not an integer makes int.Parse
            // throw and ends Start here.
            autoSpinMap[autoButton.gameObject] = int.Parse(autoButton.GetComponentInChildren<UILabel>(true).text);
        }
        // The counters, bet data and free-spin button are set up only when the save-data singleton
        // exists.
        if (SaveDataManager.Instance != null) {
            _dataManager = SaveDataManager.Instance._dataManager;
            _hero = 2;
            UpdateCoinsNumShow(false);
            UpdateGemNumShow(false);
            UpdateLvlShow(false);

            CommonMethods.DspNumNGUI(0, rewardCoins, false, NumAlignType.Left, 18);

            CommonMethods.DspNumNGUI((int)_dataManager.poolCoins[_hero], poolCoins, true, NumAlignType.Left, 18);

            CommonMethods.DspNumNGUI(_dataManager.jackpotPoint_3rd, jackpotcurr, true, NumAlignType.Right, 14);
            CommonMethods.DspNumNGUI(DataManager.maxJackpotPoint_3rd, jackpotTarget, true, NumAlignType.Left, 14);


            // Also starts the progress animation, which places the bar at the saved experience
            // fraction and plays any level-ups the saved exp already reaches.
            UpdateLevel();
            TableItemtbl_lvup lvlItem = Tabletbl_lvup.Instance().FindItem(_dataManager.level[_hero]);
            // The three bet options come from the level table row of the current level.
            slotBet.SetBetData(lvlItem.m_bet1, lvlItem.m_bet2, lvlItem.m_bet3);
            if (_dataManager.freeLaba > 0) {
                spinFree.SetActive(true);
                UpdateFreeSpinShow();
            }
            else spinFree.SetActive(false);
        }
        // The shop and the foundation controller call back here to refresh the coin and gem labels
        // after they change the save data.
        shop.UpdateUICoin += UpdateCoinsNumShow;
        shop.UpdateUIGem += UpdateGemNumShow;
        shop.RewardMultiEvent += MultiReward;
        foundationCtl.UpdateUIGem += UpdateGemNumShow;
        foundationCtl.updateFoundationMsg();//启动重新更新展示天赋信息

        // With the PopGift switch on, opening the shop shows libao_CW, and closing it lets
        // BindCWLibao subscribe ShowCWLibao again.
        if (NetManager.Instance.SwitchState(NetSevSwitchType.PopGift)) {
            shop.EnableEvt += ShowCWLibao;
            shop.DisableEvt += BindCWLibao;
        }


        dynamicNum_userCoin = DynamicNumMgr.Instance.GenItem();
        dynamicNum_userCoin.UpdateEvent += DynamicUpdateUserCoin;

        dynamicNum_rewardCoin = DynamicNumMgr.Instance.GenItem();
        dynamicNum_rewardCoin.UpdateEvent += DynamicUpdateRewardCoin;

        // BuyIapSucceed_1Libao sets Libao1Get to 1, so after that purchase the button stays hidden
        // on later launches.
        if (_dataManager.Libao1Get == 1) {
            btn_libao1.SetActive(false);
        }

        rewardCoins.gameObject.SetActive(false);

        cashprize.EnableEvt += HideNewCodeFlag;
        cashprize.Init();

        libao_6zhe.SetActive(false);
        libao_7zhe.SetActive(false);
        libao_8zhe.SetActive(false);
        // If the switch states have already arrived they are applied now; otherwise
        // SwitchStageNotify waits for EndGetSwitchEvent. The three panels were just hidden, so
        // only those switched on become visible.
        if (NetManager.Instance.HasGetSwitch)
            SwitchStageNotify();
        else
            NetManager.Instance.EndGetSwitchEvent += SwitchStageNotify;

    }

    /// <summary>
    /// 根据服务器返回的开关状态
    /// 显示对应礼包
    /// </summary>
    void SwitchStageNotify()
    {
        // Each panel is only switched on here; a switch that is off leaves its panel hidden from
        // Start.
        if (NetManager.Instance.SwitchState(NetSevSwitchType.TimeLimit_6Zhe)) {
            libao_6zhe.SetActive(true);
        }
        if (NetManager.Instance.SwitchState(NetSevSwitchType.TimeLimit_7Zhe)) {
            libao_7zhe.SetActive(true);
        }
        if (NetManager.Instance.SwitchState(NetSevSwitchType.TimeLimit_8Zhe)) {
            libao_8zhe.SetActive(true);
        }
    }

    public void ShowNewCodeFlag() {
        newCodeFalg.SetActive(true);
    }

    public void HideNewCodeFlag() {
        newCodeFalg.SetActive(false);
    }

    void AutoListAction() {
        autoList.SetActive(!autoList.activeSelf);
    }

    public void onSpinButtonPressed(GameObject go, bool state) {
        if (state) {
            // Invoke by method name: holding for one second toggles the list, and a release before
            // then cancels the pending call so a short press leaves it alone. Renaming
            // AutoListAction breaks this without a compile error.
            Invoke("AutoListAction", 1.0f);
        }
        else CancelInvoke("AutoListAction");
    }

    public void onSpinButtonClicked() {
        if (SpinClickedEvent != null) SpinClickedEvent();
        autoList.SetActive(false);
    }

    public void onAutoSpinBtnClicked(GameObject btn) {
        autoList.SetActive(false);

        if (autoSpinMap.ContainsKey(btn)) {
            // A button labelled 10 displays and sends 9. Buttons that were not registered in Start
            // are ignored.
            int count = autoSpinMap[btn] - 1;
            UpdateAutoPlayTimes(count);
            if (AutoSpinClickedEvent != null) {
                AutoSpinClickedEvent(count);
            }
        }

    }

    /// <summary>
    /// Ready with bAuto changes nothing, so the auto stop button stays as Moving left it. Ready
    /// without auto hides both stop buttons and shows spinFree if free spins remain, else
    /// spinStart. Moving hides spinStart and spinFree and shows the stop button matching bAuto.
    /// </summary>
    public void SetSpinButtonState(SlotState s, bool bAuto) {
        if (s == SlotState.Ready) {
            if (bAuto) {
            }
            else {
                stopBtn.SetActive(false);
                stopBtn_auto.SetActive(false);
                if (_dataManager.freeLaba > 0) {
                    spinFree.SetActive(true);
                }
                else {
                    spinStart.SetActive(true);
                }
            }
        }
        else if (s == SlotState.Moving) {
            if (bAuto) {
                spinStart.SetActive(false);
                stopBtn.SetActive(false);
                stopBtn_auto.SetActive(true);
            }
            else {
                spinStart.SetActive(false);
                stopBtn.SetActive(true);
                stopBtn_auto.SetActive(false);
            }
            if (spinFree.activeSelf) spinFree.SetActive(false);
        }
    }

    public void UpdateCoinsNumShow(bool bShake) {
        // The label and its icon both read the saved coin total, so the save data must be updated
        // before this is called.
        CommonMethods.DspNumNGUI(_dataManager.coins, coins, bShake, NumAlignType.Center, 18);
        coinNumIcon.UpdateIcon(_dataManager.coins);
    }

    public void UpdateGemNumShow(bool bShake=true) {
        CommonMethods.DspNumNGUI(_dataManager.gems, gems, bShake, NumAlignType.Center,18);
        gemNumIcon.UpdateIcon(_dataManager.gems);
    }

    public void UpdateLvlShow(bool bShake) {
        CommonMethods.DspNumNGUI(_dataManager.level[_hero], level, bShake);
    }

    public void UpdateFreeSpinShow() {
        CommonMethods.DspNumNGUI(_dataManager.freeLaba, numFreeCount, true, NumAlignType.Center, 14);
    }

    public void UpdataLvlProgress(int toEndCnd, int curr, int total) {
        // Example: curr 30 and total 120 give a target of 0.25.
        newProgressValue = (curr * 1.0f)/ (total * 1.0f);
        toEndCount = toEndCnd;
        // Ticks every 0.01 s and adds 0.01 per tick, so a full bar takes about 100 ticks.
        InvokeRepeating("DynamicUpdataProgress", 0f, 0.01f);
    }

    /// <summary>
    /// While wraps remain, the bar fills to 1, then resets to 0 and applies one level-up; after the
    /// last wrap it fills to newProgressValue and cancels itself. Example: value 0.8, one wrap,
    /// target 0.25: about 20 ticks to 1, level +1, then about 25 ticks.
    /// </summary>
    void DynamicUpdataProgress() {
        if (toEndCount > 0) {
            if (lvlProgress.value < 1) lvlProgress.value += 0.01f;
            else {
                lvlProgress.value = 0;
                toEndCount -= 1;
                // The saved level is raised here, one step per wrap, not in UpdateLevel;
                // cancelling this invoke early leaves the level short of the levels UpdateLevel
                // counted.
                _dataManager.level[_hero] = _dataManager.level[_hero] + 1;
                UpdateLvlShow(true);
                UIManager.Instance.foundationCtl.updateFoundationMsg();
                TableItemtbl_lvup lvlItem = Tabletbl_lvup.Instance().FindItem(_dataManager.level[_hero]);
                SlotEffectManager.Instance.PlayLevelUp(_dataManager.level[_hero], lvlItem.m_leveluprewardcount);
                slotBet.SetBetData(lvlItem.m_bet1, lvlItem.m_bet2, lvlItem.m_bet3);
            }
        }
        else {
            if (newProgressValue > lvlProgress.value) lvlProgress.value += 0.01f;
            else CancelInvoke("DynamicUpdataProgress");
        }
        // Shows the bar as a whole percent, truncated: 0.678 shows 67.
        CommonMethods.DspNumNGUI((int)(lvlProgress.value * 100), progress, false, NumAlignType.Right);
    }

    public void UpdateRewardCoins(int coins) {
        // A value of zero or less runs the reward counter at once with speed 10; a positive value
        // goes through the timed ShowGetHint sequence.
        if (coins <= 0) {
            dynamicNum_rewardCoin.Begin(coins);
            dynamicNum_rewardCoin.FastestUptate(10);
        }
        else
        {
            StartCoroutine(ShowGetHint(coins));
        }
    }
    /// <summary>
    /// Timeline from the call: 0 s wave effect; 1 s reward counter starts and the label appears
    /// showing 1; 1.3 s coin suck-up effect and sound; 2.3 s coins start moving into the account;
    /// 3.3 s the label hides.
    /// </summary>
    IEnumerator ShowGetHint(int coins)
    {
        rewardCoinCount = coins;
        SlotEffectManager.Instance.PlayEffWave();
        yield return new WaitForSeconds(1f);
        dynamicNum_rewardCoin.Begin(coins);
        dynamicNum_rewardCoin.FastestUptate(20);
        CommonMethods.DspNumNGUI(1, rewardCoins, false, NumAlignType.Left, 18);
        rewardCoins.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.3f);
        SlotEffectManager.Instance.PlayCoinSuckup();
        SoundManager.Instance.PlaySoundOverlap(SoundType.game_coin_fly);

        yield return new WaitForSeconds(1f);
        BeginDynamicUptateUserCoin(coins);
        yield return new WaitForSeconds(1f);
        rewardCoins.gameObject.SetActive(false);
    }

	/// <summary> 开始向用户账户动态增加总量的金币 </summary>
	public void BeginDynamicUptateUserCoin(int totalAdd)
	{
		dynamicNum_userCoin.Begin(totalAdd);
		dynamicNum_userCoin.FastestUptate(40);
	}

    ///<summary>动态向用户账户增加金币</summary>
    public void DynamicUpdateUserCoin(int currCoin, int onceAdd, int factor) 
    {
        // The save data is credited here, once per counter step, rather than in
        // BeginDynamicUptateUserCoin.
        _dataManager.UpdateCoinNum(onceAdd);
        Instance.UpdateCoinsNumShow(false);
    }
    /// <summary> 加速动态增加用户金币数 </summary>
    public void FastestUptateCoin()
    {
        dynamicNum_userCoin.FastestUptate(10);  //快速增加
    }

    ///<summary>动态更新奖励金币显示</summary>
    public void DynamicUpdateRewardCoin(int currCoin, int onceAdd, int factor)
    {
        // Positive factor: shows the counter value. Otherwise it shows it plus rewardCoinCount,
        // e.g. 500 + 20 shows 520.
        if (factor > 0)
        {
            CommonMethods.DspNumNGUI(currCoin, rewardCoins, false, NumAlignType.Left, 18);
        } else {
            CommonMethods.DspNumNGUI(rewardCoinCount+currCoin, rewardCoins, false, NumAlignType.Left, 18);
        }
    }

    public void UpdateJackpot(float addCoins) {
        // The float is truncated toward zero before it is added: 2.9 adds 2.
        _dataManager.poolCoins[_hero] += (int)addCoins;
        CommonMethods.DspNumNGUI((int)_dataManager.poolCoins[_hero], poolCoins, true, NumAlignType.Left, 18);
    }

	/// <summary> 更新用户经验值 </summary>
	public int UpdateExp(int exp) 
	{
		// Returns the summed level-up rewards from UpdateLevel; at level 99 or above the exp is
		// still added but the bar is not refreshed and 0 is returned.
		_dataManager.exp[_hero] += exp;
		if (_dataManager.level[_hero] < 99) return UpdateLevel();
		return 0;
	}

    /// <summary> 如果达到升级条件，更新角色等级 </summary>
    private int UpdateLevel()
    {
        int nowLvl = _dataManager.level[_hero];
        TableItemtbl_lvup lvlItemNext;
        int newLvl = nowLvl;
        int levelUpGet = 0;
        // m_levelupterm is compared with the total exp, so it is a cumulative threshold. Example:
        // level 5, exp 300, row 6 term 200, row 7 term 350: one step to level 6 with row 6's
        // reward, then the loop stops with lvlItemNext as row 7.
        while (true) {
            lvlItemNext = Tabletbl_lvup.Instance().FindItem(newLvl + 1);
            if (_dataManager.exp[_hero] >= lvlItemNext.m_levelupterm) {
                // At level 99 the loop stops even when exp meets the next threshold.
                if (newLvl >= 99) break;
                newLvl++;
                levelUpGet += lvlItemNext.m_leveluprewardcount;
            }
            else break;
        }

        TableItemtbl_lvup lvlItemNow = Tabletbl_lvup.Instance().FindItem(nowLvl);
        TableItemtbl_lvup lvlItemNew = Tabletbl_lvup.Instance().FindItem(newLvl);
        // In the example: span 350 - 200 = 150, earned 300 - 200 = 100, one wrap, so the bar wraps
        // once and settles near 0.67.
        int toEndExpCount = lvlItemNext.m_levelupterm - lvlItemNew.m_levelupterm;
        int expHasGet = _dataManager.exp[_hero] - lvlItemNew.m_levelupterm;
        int toEndCount = newLvl - nowLvl;

        UpdataLvlProgress(toEndCount, expHasGet, toEndExpCount);

        return levelUpGet;
    }

    //Jackpot
    public void UpdateJackpotPoint(int pointNum) {
        CommonMethods.DspNumNGUI(pointNum, jackpotcurr, true, NumAlignType.Right, 14);
    }

    public void ClearJackpot() {
        // Only the labels are reset, to 0 points and 100 pool coins; the save data is not changed
        // here.
        CommonMethods.DspNumNGUI(0, jackpotcurr, true, NumAlignType.Right, 14);
        CommonMethods.DspNumNGUI(100, poolCoins, true, NumAlignType.Left,18);
    }

    /// <summary>
    /// 播放拉动老虎机的动画
    /// </summary>
    /// <param name="delay">延迟播放时间 因游戏会播放启动动画</param>
    /// <returns></returns>
    public IEnumerator PlayJackpotCharctorAnim(float delay)
    {
        // Must be started with StartCoroutine; the point label refreshes 0.8 s after the animator
        // trigger, from the saved point value.
        yield return new WaitForSeconds(delay);
        jackpotChartor.SetTrigger("getPoint");
        yield return new WaitForSeconds(0.8f);
        UpdateJackpotPoint(_dataManager.jackpotPoint_3rd);
    }

    public void UpdateAutoPlayTimes(int autoTimes) {
        CommonMethods.DspNumNGUI(autoTimes, autoPlayTimes, true, NumAlignType.Center, 18);
    }

    public void OnAddCoinButtonClicked() {
        shop.gameObject.SetActive(true);
        shop.setLabel(shopContor.labelType.COIN);
    }

    public void OnAddGemButtonClicked() {
        shop.gameObject.SetActive(true);
        shop.setLabel(shopContor.labelType.GEM);
    }
    public void onCashprizeBtnClicked() {
        // Ignored unless the slot is Ready. With the CashActivity switch off a tooltip is shown
        // instead.
        if (SlotManager.currentState != SlotState.Ready) {
            return;
        }
        if (NetManager.Instance.SwitchState(NetSevSwitchType.CashActivity)) {
            cashprize.gameObject.SetActive(true);
            if (cashprizeTS == null)
            {
                // The tween is cached on first open and replayed from its start each time.
                cashprizeTS = cashprize.GetComponent<TweenScale>();
            }
            cashprizeTS.ResetToBeginning();
            cashprizeTS.PlayForward();
        }
        else {

            Tooltip.Instance.ShowEasyTip(Words.activityServClosed);
        }
    }

    /// <summary>
    /// Builds a RewardMulti under this transform and adds every item. With showNow false nothing is
    /// processed, and the caller must use the returned object. It uses SlotManager's _hero, not
    /// this class's _hero.
    /// </summary>
    public RewardMulti MultiReward(List<RewardInfo> list, bool toTable, bool showNow)
    {
        GameObject obj = Instantiate(rewardMultiPrefab);
        RewardMulti rm = obj.GetComponent<RewardMulti>();
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        rm.Reset();
        rm.SetTitleForMission(false);
        rm.ToTable = toTable;
        // The reward window refreshes these labels through the same methods the shop uses.
        rm.UpdateUICoin += UpdateCoinsNumShow;
        rm.UpdateUIGem += UpdateGemNumShow;
        rm.SetManagers(SlotManager.Instance._bdm, _dataManager, SlotManager.Instance._hero);
        foreach (RewardInfo r in list) {
            rm.AddItem(r.type, r.count);
        }

        if (showNow) {
            rm.Process();
            rm.SetMaskVisiable(true);
        }
        return rm;
    }


    // LiBao
    public void on1LibaoBuyButtonClicked() {
       // Items are granted only in BuyIapSucceed_1Libao, which BuyIap is given as its callback.
       IAPManager.Instance.BuyIap(IAPManager.IapType.Gift_RMB1, BuyIapSucceed_1Libao);
    }

    public void BuyIapSucceed_1Libao()
    {
        _dataManager.UpdateCoinNum(200);
        UpdateCoinsNumShow(true);

        _dataManager.updateSkill1Num(1);
        _dataManager.updateSkill2Num(1);
        Debug.Log("buy 1Libao success");
        btn_libao1.SetActive(false);
        // Persisted so Start hides the button on later launches.
        _dataManager.Libao1Get = 1;

        BuriedPoint.Collect1Libao1Point();
    }

    // CWLiBao

    public void ShowCWLibao()
    {
        // Caches the TweenScale on first use and replays the pop-in each time.
        libao_CW.SetActive(true);
        if (tsCWLibao == null)
        {
            tsCWLibao = libao_CW.GetComponent<TweenScale>();
        }
        tsCWLibao.ResetToBeginning();
        tsCWLibao.PlayForward();
    }

    void BindCWLibao()
    {
        // Re-adds ShowCWLibao only when EnableEvt has no handlers, so it is never subscribed
        // twice.
        if (shop.EnableEvt == null) 
            shop.EnableEvt += ShowCWLibao;
    }

    public void onCWLibaoBuyButtonClicked() {


        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift_CW, BuyIapSucceed_CWLibao);
    }

    public void BuyIapSucceed_CWLibao()
    {
        // Each success callback writes to the save data first, then refreshes the matching label.
        _dataManager.UpdateCoinNum(500);
        UpdateCoinsNumShow(true);

        _dataManager.UpdateGemsNum(168);
        UpdateGemNumShow(true);

        _dataManager.updateSkill1Num(5);
        _dataManager.updateSkill2Num(3);
        Debug.Log("buy CWLibao success");
    }

    public void on6zheLibaoBuyButtonClicked() {
        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift6zhe, BuyIapSucceed_6zheLibao);
    }

    public void BuyIapSucceed_6zheLibao()
    {
        _dataManager.UpdateGemsNum(128);
        UpdateGemNumShow(true);
    }

    public void on7zheLibaoBuyButtonClicked() {
        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift7zhe, BuyIapSucceed_7zheLibao);
    }

    public void BuyIapSucceed_7zheLibao()
    {
        // Skill counts have no label in this class, so no display is refreshed.
        _dataManager.updateSkill1Num(10);
        _dataManager.updateSkill2Num(10);
    }

    public void on8zheLibaoBuyButtonClicked() {
        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift8zhe, BuyIapSucceed_8zheLibao);
    }

    public void BuyIapSucceed_8zheLibao()
    {
        _dataManager.UpdateGemsNum(268);
        _dataManager.updateSkill1Num(5);
        _dataManager.updateSkill2Num(5);
        UpdateGemNumShow(true);
    }

    /// <summary>
    /// Stops the pulse tweens and resets scale to 1 so the buttons do not freeze mid-pulse; Resume
    /// restarts the tweens.
    /// </summary>
    public void Pause() {
        spinStart.GetComponent<TweenScale>().enabled = false;
        spinFree.GetComponent<TweenScale>().enabled = false;
        stopBtn.GetComponent<TweenScale>().enabled = false;
        spinStart.transform.localScale = Vector3.one;
        spinFree.transform.localScale = Vector3.one;
        stopBtn.transform.localScale = Vector3.one;
    }

    public void Resume() {
        spinStart.GetComponent<TweenScale>().enabled = true;
        spinFree.GetComponent<TweenScale>().enabled = true;
        stopBtn.GetComponent<TweenScale>().enabled = true;
    }

    public bool HasOrderlyWindowToShow() {
        // True while an orderly window is open or any window is queued.
        if (currShowOrderlyWnd == null && OrderlyWndCount() == 0) {
            return false;
        }
        return true;
    }

    private int OrderlyWndCount() {
        return windowList.Count;
    }

    /// <summary>
    /// 添加到展示窗口 后添加的后展示
    /// </summary>
    /// <param name="bFront">true則插隊到前面</param>
    public void AddWindowToShowList(OrderlyWindow wnd, bool bFront=false) {
        // Ignored while this GameObject is inactive, since Unity cannot start a coroutine on an
        // inactive object.
        if (!gameObject.activeSelf) return;
        if (bFront) windowList.Insert(0, wnd);
        else windowList.Add(wnd);
        // Starts showing only when no window is open; otherwise the entry waits until
        // ClearCurrWindow runs.
        if (currShowNormalWnd == null && currShowOrderlyWnd == null) {
            StartCoroutine(ShowOrderlyWindow());
        }
    }

    /// <summary>
    /// Windows report here when they open. A window with an OrderlyWindow component takes the
    /// orderly slot, any other the normal slot; either way the slot machine is paused until the
    /// queue runs empty.
    /// </summary>
    public void SetCurrWindow(GameObject wnd) {
        if (wnd.GetComponent<OrderlyWindow>() != null) {
            currShowOrderlyWnd = wnd;
        }
        else {
            currShowNormalWnd = wnd;
        }
        if (logicManager.Instance != null)
        logicManager.Instance.CancelAvertiseDelay();
        SlotManager.Instance.Pause();
    }

    public void ClearCurrWindow(GameObject wnd) {
        if (logicManager.Instance != null)
            logicManager.Instance.CancelAvertiseDelay();
        // The ad delay is cancelled even when this object is inactive; the rest is skipped.
        if (!gameObject.activeSelf) return;
        if (wnd.GetComponent<OrderlyWindow>() != null) {
            // A slot is released only by its own window, so closing some other window does not
            // free it.
            if (currShowOrderlyWnd == wnd) 
                currShowOrderlyWnd = null;
        }
        else {
            if (currShowNormalWnd == wnd) 
                currShowNormalWnd = null;
        }
        // Shows the next queued window, or resumes play when none are left.
        StartCoroutine(ShowOrderlyWindow());
    }

    IEnumerator ShowOrderlyWindow() {
        // A window is still open, so this run does nothing; the next ClearCurrWindow starts
        // another run.
        if (currShowOrderlyWnd != null || currShowNormalWnd != null) {
            yield return null;
        }
        else if (windowList.Count == 0)
        {
            // While a gem gift is being given, touch input is turned off instead of resuming the
            // slot machine.
            if (GemManager.isGiftGemGiving)
            {
                EasyTouch.SetEnabled(false);
            }
            else
            {
                SlotManager.Instance.Resume();
            }
            // Runs at most one deferred action per empty-queue pass.
            CheckAfterWndAction();
            yield return null;
        }
        else {
            OrderlyWindow wnd = windowList[0];
            // Marking the head before the wait blocks any run started in the meantime from opening
            // a second window.
            currShowOrderlyWnd = wnd.gameObject;
            if (!wnd.gameObject.activeSelf) {
                yield return new WaitForSeconds(.05f);
                // A front insert during the 0.05 s wait changes the head. In that case this run
                // gives up its mark and starts a new run, which shows the new head once no window
                // is open.
                if (currShowOrderlyWnd != windowList[0].gameObject) {
                    if (currShowOrderlyWnd == wnd.gameObject) currShowOrderlyWnd = null;
                    StartCoroutine(ShowOrderlyWindow());
                    yield return null;
                }
                else {
                    wnd.Process();
                    // Removed by reference after Process, so an entry inserted at the front during
                    // the wait is not the one removed.
                    windowList.Remove(wnd);
                }
            }
        }
    }

    

    public void AddAfterWndAction(System.Action action) {
        AfterWndShowActions.Add(action);
    }

    /// <summary>
    /// Only the first action runs per call; if it throws, it is not removed and stays first.
    /// </summary>
    public void CheckAfterWndAction() {
        if (AfterWndShowActions.Count > 0) {
            //开始运行某操作
            AfterWndShowActions[0](); 
            AfterWndShowActions.RemoveAt(0);        //移除该操作
        }
    }

    
}
/// <summary>
/// 编辑 解析 第三方老虎机 表
/// </summary>
public class TableItemtbl_3rdsolt
{

    /// <summary>1
	/// tbl_3rdsolt.csv
	/// id 全局唯一 ID 自增
	/// </summary>

    public int m_id;

    /// <summary>2
	/// tbl_3rdsolt.csv
	/// name
	/// 结果表述 10bar 之类
	/// </summary>

    public string m_name;

    /// <summary>3
	/// tbl_3rdsolt.csv
	/// itemID
	/// 与 ItemId 关联
	/// </summary>

    public int m_itemID;

    /// <summary>4
	/// tbl_3rdsolt.csv
	///count
	/// 与 count 关联
	/// </summary>

    public int m_count;

    /// <summary>5
	/// tbl_3rdsolt.csv
	/// prob
	/// 数量为总数除去概率表 随机数
	/// </summary>

    public int m_prob;

    /// <summary>6
	/// tbl_3rdsolt.csv
	/// result
	/// 结果 
	/// </summary>

    public float m_result;


    /// <summary>
    /// Read from the seventh column.
    /// </summary>
    public int m_type;

    public TableItemtbl_3rdsolt()
    {
        // Default Value
    }

    /// <summary>
    /// Copies all seven fields; m_name keeps the same string reference.
    /// </summary>
    public TableItemtbl_3rdsolt(TableItemtbl_3rdsolt inst)
    {
        this.m_id = inst.m_id;
        this.m_name = inst.m_name;
        this.m_itemID = inst.m_itemID;
        this.m_count = inst.m_count;
        this.m_prob = inst.m_prob;
        this.m_result = inst.m_result;
        this.m_type = inst.m_type;
    }
}
/// <summary>
/// One instance per process through SingletonHolder. Load fills three views of the same rows: by
/// m_id, by the pair (m_itemID, m_count), and in file order.
/// </summary>
public class Tabletbl_3rdsolt
{
    ///////////////////////////////////////////////////////////////////////////////
    // [ Table File Information] - tbl_3rdsolt.csv
    // 第三方老虎机

    const int offset = 3;
    /// <summary>
    /// 第三方的老虎机表
    /// </summary>
    public bool isTableLoaded = false;
    /// <summary>
    /// Rows in file order, skipping rows that failed to parse.
    /// </summary>
    List<TableItemtbl_3rdsolt> listData = new List<TableItemtbl_3rdsolt>();

    Dictionary<int, TableItemtbl_3rdsolt> _data = new Dictionary<int, TableItemtbl_3rdsolt>();
    /// <summary>
    /// Keyed by m_itemID first and m_count second, matching the two-argument FindItem.
    /// </summary>
    MultiKeyDictionary.MultiKeyDictionary<int, int, TableItemtbl_3rdsolt> _compData = new MultiKeyDictionary.MultiKeyDictionary<int, int, TableItemtbl_3rdsolt>();

    public static Tabletbl_3rdsolt Instance()
    {
        return SingletonHolder<Tabletbl_3rdsolt>.Instance();
    }

    public List<TableItemtbl_3rdsolt> ListData()
    {
        return listData;
    }

    public TableItemtbl_3rdsolt FindItem(int key)
    {
        // Returns null for an unknown id rather than throwing.
        if (_data.ContainsKey(key))
        {
            return _data[key];
        }

        return null;
    }

    public Dictionary<int, TableItemtbl_3rdsolt> AllData()
    {
        return _data;
    }

    public TableItemtbl_3rdsolt FindItem(int key1, int key2)
    {
        // Returns null when the pair is absent.
        if (_compData.ContainsKey(key1, key2))
        {
            return _compData[key1, key2];
        }

        return null;
    }

    public MultiKeyDictionary.MultiKeyDictionary<int, int, TableItemtbl_3rdsolt> AllCompData()
    {
        return _compData;
    }

    public bool Load(string strXlsFilePath, bool key)
    {
        // A second call returns false and reads nothing; key is passed straight to ReadDatFile.
        if (isTableLoaded)
        {
            return false;
        }

        ArrayList _tableLines = ReadDatFile.Instance.GetFileStringArray(strXlsFilePath, key);
        // Data starts after the first three lines of the file.
        for (int i = offset; i < _tableLines.Count; ++i)
        {
            string[] _contents = ReadDatFile.Instance.GetDateByLine((string)_tableLines[i]);
            // A short row ends the load: a blank one silently, one with text in its first field
            // after a warning. Rows after it are never read.
            if (_contents.Length < 7)
            {
                if (_contents.Length > 0 && _contents[0].Length != 0)
                    Debug.LogWarning("columns not enough in " + strXlsFilePath);
                break;
            }

            TableItemtbl_3rdsolt _temp = new TableItemtbl_3rdsolt();

            // A parse failure skips only that row; the fields already parsed into _temp are
            // dropped with it.
            try
            {

                _temp.m_id = int.Parse(_contents[0]);

                _temp.m_name = _contents[1];

                _temp.m_itemID = int.Parse(_contents[2]);

                _temp.m_count = int.Parse(_contents[3]);

                _temp.m_prob = int.Parse(_contents[4]);

                _temp.m_result = float.Parse(_contents[5]);

                _temp.m_type = int.Parse(_contents[6]);

            }
            catch (System.Exception e)
            {
                Debug.LogWarning("contents[0] parse Failed in " + strXlsFilePath);
                Debug.LogWarning(e);
                continue;
            }

            // Dictionary.Add throws on a duplicate m_id; that is outside the try, so Load ends
            // with the rows so far and isTableLoaded still false.
            _data.Add(_temp.m_id, _temp);

            _compData.Add(_temp.m_itemID, _temp.m_count, _temp);

            listData.Add(_temp);
        }

        // Set even when rows were skipped or the file held only header lines.
        isTableLoaded = true;
        return true;
    }
}
public class TableItemtbl_3rdsolt_item
{

    /// <summary>1
    /// tbl_3rdsolt_item.csv
    /// id 全局唯一 ID 自增
    /// </summary>

    public int m_id;

    /// <summary>2
    /// tbl_3rdsolt_item.csv
    /// name
    /// 结果表述 10bar 之类
    /// </summary>

    public string m_name;

    /// <summary>3
    /// tbl_3rdsolt_item.csv
    /// icon
    /// 上方图片名称
    /// </summary>

    public string m_icon;

    /// <summary>4
    /// tbl_3rdsolt_item.csv
    /// bg
    /// 未使用 该项可为 1
    /// </summary>

    public string m_bg; //string

    /// <summary>5
    /// tbl_3rdsolt_item.csv
    /// effect
    /// 未使用 该项可为 1
    /// </summary>

    public string m_effect;

    /// <summary>5
    /// tbl_3rdsolt_item.csv
    /// 动画前缀 eg:as_99_
    /// </summary>
    public string m_anim;

    /// <summary>
    /// Seventh column, kept as raw text.
    /// </summary>
    public string m_soundEff;

    public TableItemtbl_3rdsolt_item()
    {
        // Default Value
    }

    public TableItemtbl_3rdsolt_item(TableItemtbl_3rdsolt_item inst)
    {
        this.m_id = inst.m_id;
        this.m_name = inst.m_name;
        this.m_icon = inst.m_icon;
        this.m_bg = inst.m_bg;
        this.m_effect = inst.m_effect;
        this.m_anim = inst.m_anim;
        this.m_soundEff = inst.m_soundEff;
    }
}
/// <summary>
/// Same loading pattern as Tabletbl_3rdsolt but with a single id index and no composite key.
/// </summary>
public class Tabletbl_3rdsolt_item
{
    ///////////////////////////////////////////////////////////////////////////////
    // [ Table File Information] - tbl_3rdsolt_item.csv
    
    const int offset = 3;
    /// <summary>
    /// 第三方的老虎机  具体表的结果 使用的图片 动画
    /// </summary>
    public bool isTableLoaded = false;
    List<TableItemtbl_3rdsolt_item> listData = new List<TableItemtbl_3rdsolt_item>();

    Dictionary<int, TableItemtbl_3rdsolt_item> _data = new Dictionary<int, TableItemtbl_3rdsolt_item>();

    public static Tabletbl_3rdsolt_item Instance()
    {
        return SingletonHolder<Tabletbl_3rdsolt_item>.Instance();
    }

    public List<TableItemtbl_3rdsolt_item> ListData()
    {
        return listData;   // 1.List顺序存储  
    }

    public TableItemtbl_3rdsolt_item FindItem(int key)
    {
        if (_data.ContainsKey(key))
        {
            return _data[key];   // Key 存储    
        }

        return null;
    }

    public Dictionary<int, TableItemtbl_3rdsolt_item> AllData()
    {
        return _data;
    }

    /// <summary>
    /// Returns false without reading on a second call; short rows end the load as in
    /// Tabletbl_3rdsolt.
    /// </summary>
    public bool Load(string strXlsFilePath, bool key)
    {
        if (isTableLoaded)
        {
            return false;
        }

        ArrayList _tableLines = ReadDatFile.Instance.GetFileStringArray(strXlsFilePath, key);
        for (int i = offset; i < _tableLines.Count; ++i)
        {
            string[] _contents = ReadDatFile.Instance.GetDateByLine((string)_tableLines[i]);
            if (_contents.Length < 7)
            {
                if (_contents.Length > 0 && _contents[0].Length != 0)
                    Debug.LogWarning("columns not enough in " + strXlsFilePath);
                break;
            }

            TableItemtbl_3rdsolt_item _temp = new TableItemtbl_3rdsolt_item();

            try
            {

                // Only the id is parsed; the other six columns are kept as raw strings, so a row
                // fails only on a bad id.
                _temp.m_id = int.Parse(_contents[0]);

                _temp.m_name = _contents[1];

                _temp.m_icon = _contents[2];

                _temp.m_bg = _contents[3];

                _temp.m_effect = _contents[4];

                _temp.m_anim = _contents[5];

                _temp.m_soundEff = _contents[6];

            }
            catch (System.Exception e)
            {
                Debug.LogWarning("contents[0] parse Failed in " + strXlsFilePath);
                Debug.LogWarning(e);
                continue;
            }

            // A duplicate id throws here, outside the try, and ends the load with isTableLoaded
            // still false.
            _data.Add(_temp.m_id, _temp);
            listData.Add(_temp);
        }

        isTableLoaded = true;
        return true;
    }
}
/// <summary>
/// Row of tbl_CheatBook: a play count and the result id paired with it.
/// </summary>
public class TableItemtbl_CheatBook
{

    /// <summary>1
    /// tbl_CheatBook.csv
    /// playCount
    /// 游戏进行的次数
    /// </summary>

    public int m_playCount;

    /// <summary>2
    /// tbl_CheatBook.csv
    /// resultCount
    /// 跳转到第三方老虎机时的值
    /// </summary>

    public int m_resultId;

    /// <summary>
    /// Both fields stay 0 until set.
    /// </summary>
    public TableItemtbl_CheatBook()
    {

    }

    /// <summary>
    /// Copies both fields.
    /// </summary>
    public TableItemtbl_CheatBook(TableItemtbl_CheatBook inst)
    {
        this.m_playCount = inst.m_playCount;
        this.m_resultId = inst.m_resultId;
    }
}
