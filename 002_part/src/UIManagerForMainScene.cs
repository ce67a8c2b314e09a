using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using System.Collections;
using System;

public class UIManagerForMainScene : MonoBehaviour
{
    #region public member

    public delegate void CustomEvent();
    public CustomEvent onMaskClickedCall;

    public UIPanel gameScreen;
    public GameObject btn_skill_wall;
	public GameObject btn_skill_pushboard;
	public GameObject btn_addCoin;
	public GameObject btn_addGems;
    public GameObject btn_main;
    public GameObject btnCollection;
    public GameObject btnDailyMission;

    public TurnplateManager spin;
    public LevelUp lvlUp;
    public Vote vote;

    public Transform comboNum_1;
    public Transform comboNum_2;
    public Transform NextCombo;
    public Transform ComboCoin;
    public Transform ComboGem;
    public Transform numCoin;
    public Transform numGem;
    public Transform numCoin_shop;
    public Transform numGem_shop;
    public Transform numKey1_shop;
    public Transform numLevel;
    public Transform numBonus;
    public Transform numSkill1;
    public Transform numSkill2;
    public Transform numSuitCollection;
    public Transform numDailyMissions;
    public Transform dailyMissionIcon;
    public Transform numChest;

	public Camera uiCamera;

    public Transform freeBoard;//倒计时免费的handle
    public Transform freeBoardParent;
    public Transform timeBoardParent;
    public Transform timeBoard;
    public Transform timeBoardBomb;

    [HideInInspector]
    public UISprite[] _heroSkillMask;
    [HideInInspector]
    public UIButton[] _heroSkillButton;

    public GameObject[] _heroSkillEffect;

    public UILabel _coinRecoverTimer;

    public numIcon coinNumIcon;
    public numIcon gemNumIcon;

    public Transform lBarArrow;
    public Transform rBarArrow;
    public GameObject LNewMsg;
    public GameObject RNewMsg;

    public collectionScreenManager collectionScreenMgr;
    public SoundSetting soundSetting;
    public NewMonster newmonster;

    public shopContor shop;

    public dailyMissionScreenManager dailyMissionMgr;

    public GameObject rewardMultiPrefab;

    public GameObject statusBar;

    public Box box;

    public UISlider _missionprogressBar;
    public Transform _missioncurrNum;
    public Transform _missiontotalNum;
    public Transform _missionNumShow;
    public Transform _missionProgressShow;

    public GameObject playFree0;
    public GameObject playFree1;
    public GameObject btn_libao1;
    public Animator transStageBtn;

    public GameObject libao_CW;

    public GameObject libao_6zhe;
    public GameObject libao_7zhe;
    public GameObject libao_8zhe;

    public GameObject btn_libao_key;
    public GameObject libao_key;

    public static UIManagerForMainScene Instance
    {
        get
        {
            return me;
        }
    }

    public foundationControl foundationCtl;
    public GameObject foundationMsg;
    #endregion

    #region private member
    List<System.Action> AfterWndShowActions = new List<System.Action>();
    List<OrderlyWindow> windowList = new List<OrderlyWindow>();
    GameObject currShowOrderlyWnd;
    GameObject currShowNormalWnd;

    private static UIManagerForMainScene me = null;
    private gameManager _gm;
    private SpawnPool spawnPool;

    private TweenScale tsKeyLibao;
    private bool bSecondCheck;

    private TweenPosition Ltween;
    private TweenPosition Rtween;
    private bool bIsLeftBarMoving;
    private bool bIsRightBarMoving;
    #endregion UI Setting



    /// <summary>
    /// Instance is set in Awake so other components can use it in their Start. The new-message
    /// badges and play-free buttons start hidden.
    /// </summary>
    void Awake()
    {
        me = this;
        UIEventListener.Get(btn_addCoin).onClick = addCoinClick;
		UIEventListener.Get(btn_addGems).onClick = addGemClick;

        Ltween = lBarArrow.parent.GetComponent<TweenPosition>();
        Rtween = rBarArrow.parent.GetComponent<TweenPosition>();
        SetLeftBarNewMsgVisiable(false);
        SetRightBarNewMsgVisiable(false);
        playFree0.SetActive(false);
        playFree1.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
        // The pool and _gm have to be set before the update calls below, which read from them.
        spawnPool = PoolManager.Pools["UIPool"];
        _gm = gameManager.Instance;
        //
        updateCoinsNumShow(true);
        updateGemNumShow(true);
        updateKey1NumShow(true);
        updateKey2NumShow(true);
        updateComboNumShow();
        updateLevelNumShow();
        updateBonusShow();
        updateSkill1NumShow(true);
        updateSkill2NumShow(true);
        UpdateTotalChestShow();

        UpdateHeroSkillButton(_gm._dataManager.isSkillActive(0), 0, _gm._dataManager.ownSkill[0] == 1);
        UpdateHeroSkillButton(_gm._dataManager.isSkillActive(1), 1, _gm._dataManager.ownSkill[1] == 1);
        CheckToShowDailyADReward_skill();

        transStageBtn.gameObject.SetActive(false);
        UpdateTransStageButton();
        // Progress is measured within the current level. Example: level 3 with exp 1500,
        // GetScore(3)=1000 and GetScore(4)=2000 gives 500 of 1000. At level 1 the base is 0.
        int lastExp = 0;
        if (_gm._dataManager.level[_gm._hero] > 1)
            lastExp = _gm._bdm._levelBaseData.GetScore(_gm._dataManager.level[_gm._hero]);
        int currExp = _gm._dataManager.exp[_gm._hero] - lastExp;
        int toNextExp = _gm._bdm._levelBaseData.GetScore(_gm._dataManager.level[_gm._hero] + 1) - lastExp;
        _gm._expBunnerManager.UpdateExp(currExp, toNextExp);

        for (int i = 0; i < 2; i++)
        {
            if (_gm._dataManager.ownSkill[i] == 1)
            {
                // The mask fill is the unready part of the skill. With CalcHeroSkill 0.25 the mask
                // is 0.75. A skill that is not owned is fully masked at 1.
                float value = 1 - _gm._dataManager.CalcHeroSkill(i);
                UpdateHeroSkillState(value, i);
            }
            else
            {
                UpdateHeroSkillState(1, i);
            }
        }

        initmusic_sound();
        // The rating prompt is removed once it is finished, refused or done for the day.
        if (_gm._dataManager.pinglunFinished == 1 ||
            _gm._dataManager.pinglunRefused == 1 ||
            _gm._dataManager.dailyPinglunFinished == 1)
        {
            Destroy(vote.gameObject);
        }

        // After 3 ad rewards today, the current hero's play-free button is destroyed.
        if (_gm._dataManager.dailyADRewardNum_skill[_gm._hero] >= 3)
        {
            RemoveDailyADReward_skill();
        }
        if (_gm._dataManager.Libao1Get == 1)
        {
            btn_libao1.SetActive(false);
        }

        //init events
        shop.UpdateUIGem += updateGemNumShow;
        shop.UpdateUICoin += updateCoinsNumShow;
        shop.UpdateUIProp_Skill1 += updateSkill1NumShow;
        shop.UpdateUIProp_Skill2 += updateSkill2NumShow;
        shop.UpdateUIProp_Key1 += updateKey1NumShow;
        shop.RewardMultiEvent += MultiReward;

        foundationCtl.UpdateUIGem += updateGemNumShow;
        foundationCtl.updateFoundationMsg();

        // The gift popup hooks are only installed when the server switch for popup gifts is on.
        if (NetManager.Instance.SwitchState(NetSevSwitchType.PopGift))
        {
            shop.EnableEvt += ShowCWLibao;
            shop.DisableEvt += BindCWLibao;
        }
        // Without third-party pay the key pack button is hidden and the popup hook is never bound.
        if (!SwitchControl.Instance.bUse3rdPay)
        {
            btn_libao_key.SetActive(false);
        }
        else if (NetManager.Instance.SwitchState(NetSevSwitchType.PopGift))
        {
            box.EnableEvt += ShowKeyLibao;
        }
        libao_6zhe.SetActive(false);
        libao_7zhe.SetActive(false);
        libao_8zhe.SetActive(false);
        // Discount packs are shown now if switches have already arrived, otherwise when the switch
        // event fires.
        if (NetManager.Instance.HasGetSwitch)
        {
            SwitchStageNotify();
        }
        else
        {
            NetManager.Instance.EndGetSwitchEvent += SwitchStageNotify;
        }
    }

    void SwitchStageNotify()
    {
        if (NetManager.Instance.SwitchState(NetSevSwitchType.TimeLimit_6Zhe))
            libao_6zhe.SetActive(true);
        if(NetManager.Instance.SwitchState(NetSevSwitchType.TimeLimit_7Zhe))
            libao_7zhe.SetActive(true);
        if (NetManager.Instance.SwitchState(NetSevSwitchType.TimeLimit_8Zhe))
            libao_8zhe.SetActive(true);
    }

    public void ShowKeyLibao()
    {
        libao_key.SetActive(true);
        if (tsKeyLibao == null)
            tsKeyLibao = libao_key.GetComponent<TweenScale>();
        tsKeyLibao.ResetToBeginning();
        tsKeyLibao.PlayForward();
    }

    /// <summary>
    /// The handler is re-added only when the event has no handlers at all, so a repeated disable
    /// does not stack ShowCWLibao.
    /// </summary>
    void BindCWLibao()
    {
        if (shop.EnableEvt == null)
        {
            shop.EnableEvt += ShowCWLibao;
        }
    }

    void OnDestroy()
    {
        StopCoroutine(ShowOrderlyWindow());
    }

    /// <summary>
    /// Music off also mutes effects.
    /// </summary>
    private void initmusic_sound()
    {
        if (_gm._dataManager.music == 1)
        {
            if (_gm._hero == 0)
            {
                soundSetting.bgMusicType = BgMusicType.bgm_stage1;
            }
            else if (_gm._hero == 1)
            {
                soundSetting.bgMusicType = BgMusicType.bgm_stage2;
            }
            
            SoundManager.Instance.PlayMusicSound(soundSetting.bgMusicType, true, true);
            SoundManager.Instance.IsPlayFxVolume(true);
        }
        else
        {
            SoundManager.Instance.StopMusicSound(soundSetting.bgMusicType);
            SoundManager.Instance.IsPlayMusicVolume(false);
            SoundManager.Instance.IsPlayFxVolume(false);
        }   
    }


    #region Card Button Event

    #region Card Shop Button Event

    void addCoinClick(GameObject btn)
	{
        shop.gameObject.SetActive(true);
        shop.setLabel(shopContor.labelType.COIN);
        currShowNormalWnd = shop.gameObject;
    }

	void addGemClick(GameObject btn)
    {
        shop.gameObject.SetActive(true);
        shop.setLabel(shopContor.labelType.GEM);
        currShowNormalWnd = shop.gameObject;
    }

    /// <summary>
    /// Opening the shop from here removes the gift popup hook, so the pack does not pop up over
    /// this shop visit.
    /// </summary>
    public void ShowCoinShop()
    {
        shop.EnableEvt -= ShowCWLibao;
        addCoinClick(null);
    }
    public void ShowGemShop()
    {
        shop.EnableEvt -= ShowCWLibao;
        addGemClick(null);
    }
    public void ShowPropShop()
    {
        shop.EnableEvt -= ShowCWLibao;
        shop.gameObject.SetActive(true);
        shop.setLabel(shopContor.labelType.PROP);
        currShowNormalWnd = shop.gameObject;
    }
    #endregion

    

    // 各数量更新
    #region Update Num Show
    // @desc更新金币数量显示

    public void updateCoinsNumShow(bool bShake=true)
	{
        int value = _gm.getCoin();
        CommonMethods.DspNumNGUI(value, numCoin, bShake, NumAlignType.Center, 18);
        CommonMethods.DspNumNGUI(value, numCoin_shop, false, NumAlignType.Left, 18);
        coinNumIcon.UpdateIcon(value);
    }


    // @desc更新钻石数量显示
    public void updateGemNumShow(bool bShake = true)
	{
        int value = _gm.getGem();
        CommonMethods.DspNumNGUI(value, numGem, bShake, NumAlignType.Center, 18);
        CommonMethods.DspNumNGUI(value, numGem_shop, false, NumAlignType.Left, 18);
        gemNumIcon.UpdateIcon(value);
        if (box.gameObject.activeSelf)
            box.updateItemState();
    }


    // @desc更新钥匙1数量显示
    public void updateKey1NumShow(bool bShake = true)
    {
        int value = (int)_gm._dataManager.key1;
        CommonMethods.DspNumNGUI(value, numKey1_shop, bShake, NumAlignType.Left, 18);
        box.updateKey1Show();
    }


    // @desc更新钥匙2数量显示
    public void updateKey2NumShow(bool bShake = true)
    {
        box.updateKey2Show();
    }

    /// <summary>
    /// @descr更新技能1能量条显示
    /// </summary>
    public void updateSkill1NumShow(bool bShake = true)
    {
        int value = (int)_gm._dataManager.skill1Num;
        CommonMethods.DspNumNGUI(value, numSkill1, bShake, NumAlignType.Center, 18);
        if (value > 0)
        {
            GrayUIController.Instance.ChangeUISpriteToGray(btn_skill_wall.GetComponent<UISprite>(), false, true);
        }
        else
        {
            GrayUIController.Instance.ChangeUISpriteToGray(btn_skill_wall.GetComponent<UISprite>(), true, true);
        }
    }


    /// <summary>
    /// @descr更新技能2能量条显示
    /// </summary>
    public void updateSkill2NumShow(bool bShake = true)
    {
        int value = (int)_gm._dataManager.skill2Num;
        CommonMethods.DspNumNGUI(value, numSkill2, bShake, NumAlignType.Center, 18);
        if (value > 0)
        {
            GrayUIController.Instance.ChangeUISpriteToGray(btn_skill_pushboard.GetComponent<UISprite>(), false, true);
        }
        else
        {
            GrayUIController.Instance.ChangeUISpriteToGray(btn_skill_pushboard.GetComponent<UISprite>(), true, true);
        }
    }


    /// <summary>
    /// @descr更新连击数显示
    /// </summary>
    public void updateComboNumShow()
    {
        int curCombo = _gm.getCombonum();
        CommonMethods.DspNumNGUI(curCombo, comboNum_1, false, NumAlignType.Center, 18);
        var nextComboData = _gm._bdm._otherBaseData.GetComboUnitByIndex(curCombo);
        // A null entry means no reward at the next combo, and the next number is shown instead,
        // for example combo 4 shows 5. The first reward combo is also hidden until is1stCombo is
        // set. itemid 1 shows the coin icon and itemid 6 shows the gem icon.
        if(nextComboData == null 
            || (curCombo == _gm._bdm._otherBaseData.firstComboNum && !_gm._dataManager.is1stCombo))
        {
          ComboCoin.gameObject.SetActive(false);
          ComboGem.gameObject.SetActive(false);
          NextCombo.gameObject.SetActive(true);
          CommonMethods.DspNumNGUI(curCombo + 1, comboNum_2, false, NumAlignType.Center, 18);

        }
        else if (nextComboData.itemid == (int)EItemSpVaule.Coin1)
        {
          ComboGem.gameObject.SetActive(false);
          NextCombo.gameObject.SetActive(false);
          ComboCoin.gameObject.SetActive(true);
        }
        else if (nextComboData.itemid == RewardMulti.GemId)
        {
          NextCombo.gameObject.SetActive(false);
          ComboCoin.gameObject.SetActive(false);
          ComboGem.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("Error Combo Show!!!" + curCombo);
        }
    }


    /// <summary>
    /// @descr更新level数显示
    /// </summary>
    public void updateLevelNumShow()
    {
        int curLevel =  _gm._dataManager.level[_gm._hero];
        CommonMethods.DspNumNGUI(curLevel, numLevel, true, NumAlignType.Center, 18);
    }


    /// <summary>
    /// @descr 更新董铂数显示
    /// </summary>
    public void updateBonusShow()
    {
        int curBonus = (int)_gm._dataManager.poolCoins[_gm._hero];
        CommonMethods.DspNumNGUI(curBonus, numBonus, true, NumAlignType.Center, 18);
    }

    public void InitCollection()
    {
        collectionScreenMgr.InitData();
        UpdateSuitCollectionNumShow();
    }

    public void InitDailyMission(bool bNewDay)
    {
        dailyMissionMgr.InitData(bNewDay);
        if (!dailyMissionMgr.bMissionCompleted)
        {
            _missionNumShow.gameObject.SetActive(true);
            _missionProgressShow.gameObject.SetActive(true);

            UpdateUnFinishedMissionShow();
            UpdateDailyMissionData();
        }
        else
        {
            _missionNumShow.gameObject.SetActive(false);
            _missionProgressShow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mixable suits show the count and start the item wobble tweens. Otherwise the tweens stop,
    /// and the badge is cleared only when no other left-bar message remains.
    /// </summary>
    public void UpdateSuitCollectionNumShow()
    {
        if (collectionScreenMgr.collectionSuitManager.HasMixable())
        {
            numSuitCollection.parent.gameObject.SetActive(true);
            var tweens = numSuitCollection.parent.parent.Find("items").GetComponentsInChildren<TweenPosition>();
            foreach (TweenPosition tween in tweens)
            {
                tween.enabled = true;
            }
            SetLeftBarNewMsgVisiable(true);
        }
        else
        {
            numSuitCollection.parent.gameObject.SetActive(false);
            var tweens = numSuitCollection.parent.parent.Find("items").GetComponentsInChildren<TweenPosition>();
            foreach (TweenPosition tween in tweens)
            {
                tween.enabled = false;
            }
            if (!HasMsgsOnLeftBar())
            {
                SetLeftBarNewMsgVisiable(false);
            }
        }       
    }

    public void UpdateUnFinishedMissionShow()
    {
        if (dailyMissionMgr.UnFinishedMissionNum() > 0)
        {
            _missionNumShow.gameObject.SetActive(true);
            SetLeftBarNewMsgVisiable(true);
        }
        else
        {
            _missionNumShow.gameObject.SetActive(false);
            if (!HasMsgsOnLeftBar())
            {
                SetLeftBarNewMsgVisiable(false);
            }
        }
    }
                
    /// <summary>
    /// With no chests the counter and its rotation tween are turned off.
    /// </summary>
    public void UpdateTotalChestShow()
    {
        int chestNum = _gm._dataManager.chestTotalNum();
        if (chestNum == 0)
        {
            numChest.parent.gameObject.SetActive(false);
            numChest.parent.parent.GetComponent<TweenRotation>().enabled = false;
            if (!HasMsgsOnLeftBar())
            {
                SetLeftBarNewMsgVisiable(false);
            }
        }
        else
        {
            numChest.parent.gameObject.SetActive(true);
            CommonMethods.DspNumNGUI(_gm._dataManager.chestTotalNum(), numChest, false, NumAlignType.Center, 18);
            numChest.parent.parent.GetComponent<TweenRotation>().enabled = true;
            SetLeftBarNewMsgVisiable(true);
        }
    }

    /// <summary>
    /// Pages 0 to 3 map to the four item arrays. Any other index returns null.
    /// </summary>
    public CollectionItem[] CollectionItems(int pageIdx)
    {
        if (pageIdx == 0)
        {
            return collectionScreenMgr.collectionSuitManager.btnCollectionItem1;
        }
        else if (pageIdx == 1)
        {
            return collectionScreenMgr.collectionSuitManager.btnCollectionItem2;
        }
        else if (pageIdx == 2)
        {
            return collectionScreenMgr.collectionSuitManager.btnCollectionItem1_onion;
        }
        else if (pageIdx == 3)
        {
            return collectionScreenMgr.collectionSuitManager.btnCollectionItem2_onion;
        }
        return null;
    }

    public void UpdateHeroSkillState(float value, int hero)
    {
        _heroSkillMask[hero].fillAmount = value;
    }

    /// <summary>
    /// The collider is toggled only for an owned skill. The cooldown sound plays only on a change
    /// to ready, because the effect's previous state is read before the last line sets it.
    /// </summary>
    public void UpdateHeroSkillButton(bool value, int hero, bool own)
    {
        
        if (own)
        {

            _heroSkillButton[hero].gameObject.GetComponent<BoxCollider>().enabled = value;
        }
        if (value)
        {
            SetRightBarNewMsgVisiable(true);
            if (!_heroSkillEffect[hero].activeSelf)
            {
                SoundManager.Instance.PlaySoundOverlap(SoundType.sys_skillcooldown, false);
            }
            SetShowDailyADReward_skillVisiable(hero, false);
        }
        else
        {
            if (!HasMsgsOnRightBar())
            {
                SetRightBarNewMsgVisiable(false);
            }
        }
        _heroSkillEffect[hero].SetActive(value);
    }

    /// <summary>
    /// Only hero 0 uses this button. When coins fall below the stage-2 threshold the button is
    /// disabled, and a 10 s recheck decides whether it leaves. Reaching the threshold brings it in
    /// once and cancels any pending recheck.
    /// </summary>
    public void UpdateTransStageButton()
    {
        if (_gm == null)
            return;
        if (_gm._hero == 0)
        {
            if ((int)_gm._dataManager.coins < _gm._dataManager.coinLimitToStage[1])
            {
                if (transStageBtn.gameObject.activeSelf)
                {
                    transStageBtn.SetBool("enable", false);
                    if(!bSecondCheck)
                    {
                        BeginSecondCheck_transStageButton();
                    }
                }
            } 
            else
            {
                if (!transStageBtn.gameObject.activeSelf)
                {
                    transStageBtn.gameObject.SetActive(true);
                    transStageBtn.SetTrigger("enter");
                }
                transStageBtn.SetBool("enable", true);
                if(bSecondCheck)
                {
                    EndSecondCheck_transStageButton();
                }
            }
        }
    }

    void BeginSecondCheck_transStageButton()
    {
        bSecondCheck = true;
        Invoke("SecondCheck_transStageButton", 10);
    }

    void EndSecondCheck_transStageButton()
    {
        bSecondCheck = false;
        CancelInvoke("SecondCheck_transStageButton");
    }

    /// <summary>
    /// The flag guard covers a recheck that fires after EndSecondCheck. If coins are still short
    /// after 10 s, the button plays its leave animation.
    /// </summary>
    void SecondCheck_transStageButton()
    {
        if (!bSecondCheck) return;
        if((int)_gm._dataManager.coins < _gm._dataManager.coinLimitToStage[1])
        {
            transStageBtn.SetTrigger("leave");
            EndSecondCheck_transStageButton();
        } 
    }

    public void OnTransStageBtnClicked()
    {
        Tooltip.Instance.ShowTip(Words.gotostage2, TooltipType.Button_transStage);
    }
    #endregion
    #endregion

    #region Timer Control
    /// <summary>
    /// Expects seconds from 0 to 59. For example 7 gives "00 : 07" and 42 gives "00 : 42".
    /// </summary>
    public void UpdateCoinRecoverTimer(int seconds)
    {
        if(!_coinRecoverTimer.enabled)
        {
            _coinRecoverTimer.enabled = true;
        }
        if (seconds >= 10)
        {
            _coinRecoverTimer.text = "00 : " + seconds;
        }
        else
        {
            _coinRecoverTimer.text = "00 : 0" + seconds;
        }
    }

    public void CloseCoinRecoverTimer()
    {
        _coinRecoverTimer.enabled = false;
    }
    #endregion

    #region Trig DailyMission Event
    public void CheckDailyMission(DailyMissionBaseData.DailyMissionType type)
    {
        dailyMissionMgr.CheckDailyMission(type);
    }

    /// <summary>
    /// Reward count and target are indexed first by hero and then by mission level. The mission
    /// text is questdes[0] + target + questdes[1].
    /// </summary>
    public void DailyMissionReward(DailyMissionBaseData.DailyMissionUnit unit)
    {
        List<RewardInfo> rewards = new List<RewardInfo>();
        RewardInfo reward = new RewardInfo();
        reward.type = unit.rewardid;
        reward.count = unit.rewardnum[_gm._hero][unit.level];
        rewards.Add(reward);
        RewardMulti rewardMulti = MultiReward(rewards, true, false);
        rewardMulti.SetTitleForMission(true);
        int totalNum = unit.num[_gm._hero][unit.level];
        rewardMulti.missionInfo.text = unit.questdes[0] + totalNum + unit.questdes[1];
        AddWindowToShowList(rewardMulti, false);
    }
    #endregion

    #region Reward Event
    /// <summary>
    /// The popup is parented to this manager at the local origin. With showNow it pauses the game
    /// and shows at once; otherwise the caller decides when, for example by queueing it.
    /// </summary>
    public RewardMulti MultiReward(List<RewardInfo> list, bool toTable, bool showNow)
    {
        GameObject go = Instantiate(rewardMultiPrefab);
        RewardMulti rewardMulti = go.GetComponent<RewardMulti>();
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;

        rewardMulti.Reset();
        rewardMulti.SetTitleForMission(false);
        rewardMulti.ToTable = toTable;
        rewardMulti.UpdateUICoin += updateCoinsNumShow;
        rewardMulti.UpdateUIGem += updateGemNumShow;
        rewardMulti.UpdateUIProp_Skill1 += updateSkill1NumShow;
        rewardMulti.UpdateUIProp_Skill2 += updateSkill2NumShow;
        rewardMulti.SetManagers(_gm._bdm, _gm._dataManager, _gm._hero);
        foreach (var item in list)
        {
            rewardMulti.AddItem(item.type, item.count, false);
        }
        if (showNow)
        {
            _gm.Pause();
            rewardMulti.Process();
            rewardMulti.SetMaskVisiable(true);
        }
        return rewardMulti;
    }

    /// <summary>
    /// The egg is spawned inactive at the local origin with unit scale.
    /// </summary>
    public void OpenEgg(ItemUnit egg)
    {
        Transform tr = spawnPool.Spawn("openegg");
        OpenEgg curEgg = tr.GetComponent<OpenEgg>();
        tr.parent = gameObject.transform;
        tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.one;
        tr.gameObject.SetActive(false);
        curEgg.AddItem(egg);
    }

    /// <summary>
    /// The despawn happens first and the slot is cleared after it, so the next queued popup can
    /// appear.
    /// </summary>
    public void DespawnUI(Transform inst)
    {
        spawnPool.Despawn(inst);
        ClearCurrWindow(inst.gameObject);
    }

    #endregion

    #region Bonus Wnd


    /// <summary>
    /// These are the screens opened by buttons. While any of them is open the popup queue does not
    /// advance.
    /// </summary>
    public bool HasButtonTrigWindowShow()
    {
        if (box.gameObject.activeSelf)
        {
            return true;
        }
        if (shop.gameObject.activeSelf)
        {
            return true;
        }
        if (collectionScreenMgr.gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True while a popup is on screen or still waiting in the queue.
    /// </summary>
    public bool HasOrderlyWindowToShow()
    {
        if(currShowOrderlyWnd == null && OrderlyWndCount() == 0)
        {
            return false;
        }
        return true;
    }

    int OrderlyWndCount()
    {
        return windowList.Count;
    }

    /// <summary>
    /// Calls made while this object is inactive are dropped. bFront puts the window at the head,
    /// ahead of earlier entries. Showing starts only when neither slot is in use; otherwise the
    /// queue moves on from ClearCurrWindow.
    /// </summary>
    public void AddWindowToShowList(OrderlyWindow wnd, bool bFront=false)
    {
        if(!gameObject.activeSelf)
        {
            return;
        }
        if (bFront)
        {
            windowList.Insert(0, wnd);
        }
        else
        {
            windowList.Add(wnd);
        }
        if(currShowNormalWnd == null && currShowOrderlyWnd == null)
        {
            StartCoroutine(ShowOrderlyWindow());
        }
    }

    /// <summary>
    /// Windows that carry an OrderlyWindow component go in the orderly slot and everything else
    /// goes in the normal slot. Both kinds pause the game.
    /// </summary>
    public void SetCurrWindow(GameObject wnd)
    {
        if(wnd.GetComponent<OrderlyWindow>() != null)
        {
            currShowOrderlyWnd = wnd;
        }
        else
        {
            currShowNormalWnd = wnd;
        }
        if (logicManager.Instance != null)
        {
            logicManager.Instance.CancelAvertiseDelay();
        }
        gameManager.Instance.Pause();
    }

    void Update()
    {
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.F12))
        {
            DailyMissionReward(dailyMissionMgr.currMission);
        }
#endif
    }

    /// <summary>
    /// This empties the current-window slot only when the given object is the one held in it. If a
    /// button-opened screen is still visible, the queue stays paused until that screen closes.
    /// </summary>
    public void ClearCurrWindow(GameObject wnd)
    {
        if (logicManager.Instance != null)
        {
            logicManager.Instance.CancelAvertiseDelay();
        }
        if (!gameObject.activeSelf)
        {
            return;
        }
        OrderlyWindow orderlyWnd = wnd.GetComponent<OrderlyWindow>();
        if(orderlyWnd != null) {
            if(currShowOrderlyWnd == wnd)
            {
                currShowOrderlyWnd = null;
            }
        }
        else
        {
            if(currShowNormalWnd == wnd)
            {
                currShowNormalWnd = null;
            }
        }
        if(HasButtonTrigWindowShow()) {
            return;
        }
        StartCoroutine(ShowOrderlyWindow());
    }

    /// <summary>
    /// Pops the head of the popup queue. When nothing is queued, the game resumes, unless a
    /// gift-gem payout is running, in which case touch is turned off instead. Then at most one
    /// after-window action runs.
    /// </summary>
    IEnumerator ShowOrderlyWindow()
    {
        if(currShowOrderlyWnd != null || currShowNormalWnd != null)
        {
            yield return null;
        }
        else if(windowList.Count == 0)
        {
            if(GemManager.isGiftGemGiving)
            {
                EasyTouch.SetEnabled(false);
            }
            else
            {
                gameManager.Instance.Resume();
            }
            CommonMethods.SetUIPanelFrozen(gameScreen, false);
			CheckAfterWndAction ();
            yield return null;
        }
        else
        {
            // The head is marked as current before the wait, so any AddWindowToShowList call made
            // during the 0.05 s delay does not start a second coroutine.
            OrderlyWindow wnd = windowList[0];
            currShowOrderlyWnd = wnd.gameObject;
            if(!wnd.gameObject.activeSelf)
            {
                yield return new WaitForSeconds(0.05f);
                // After the delay the popup only shows if it is still at the head of the queue and
                // no shop, box or collection screen has opened. Otherwise it stays queued, this run
                // gives up its mark and a new run starts now, or when that screen's close calls
                // ClearCurrWindow.
                if((windowList.Count > 0 && currShowOrderlyWnd != windowList[0].gameObject) || HasButtonTrigWindowShow())
                {
                    if(currShowOrderlyWnd == wnd.gameObject)
                    {
                        currShowOrderlyWnd = null;
                    }
                    if(!HasButtonTrigWindowShow())
                    {
                        StartCoroutine(ShowOrderlyWindow());
                    }
                    yield return null;
                }
                else
                {

                    CommonMethods.SetUIPanelFrozen(gameScreen, true);
                    wnd.Process();
                    _gm.Pause();
                    // The window is taken out of the list only after Process. A window that stays
                    // inactive therefore stays at the head.
                    windowList.Remove(wnd);
                    
                }
            }
        }
    }
    #endregion


	#region AfterShowWnd

	public void AddAfterWndAction(System.Action action)
	{
        AfterWndShowActions.Add(action);
    }

	/// <summary>
	/// Runs at most one queued action per call, oldest first. Each call comes from the queue
	/// emptying, so actions go one per drain.
	/// </summary>
	public void CheckAfterWndAction()
	{
	    if(AfterWndShowActions.Count > 0)
		{
            AfterWndShowActions[0]();
			AfterWndShowActions.RemoveAt(0);
        }
    }
	#endregion

	// Mask Event
	public void MaskClicked()
    {
        // The game panel is unfrozen only when a mask handler is set.
        if(onMaskClickedCall != null)
        {
            CommonMethods.SetUIPanelFrozen(gameScreen, false);
            onMaskClickedCall();
        }
    }

	#region Menu Bar

	/// <summary>
	/// The arrow is flipped by negating its x scale at the end of each move, so every move must end
	/// here exactly once or the arrow will point the wrong way.
	/// </summary>
	public void EndLeftBarMove()
	{
        lBarArrow.localScale = new Vector3(lBarArrow.localScale.x * -1, lBarArrow.localScale.y, lBarArrow.localScale.z);
        if (IsBarHidden(Ltween))
        {
            if (HasMsgsOnLeftBar())
            {
                SetLeftBarNewMsgVisiable(true);
            }
        }
        else
        {
            SetLeftBarNewMsgVisiable(false);
        }
        bIsLeftBarMoving = false;
    }

	public void EndRightBarMove()
    {
        rBarArrow.localScale = new Vector3(rBarArrow.localScale.x * -1, rBarArrow.localScale.y, rBarArrow.localScale.z);
        if (IsBarHidden(Rtween))
        {
            if (HasMsgsOnRightBar())
            {
                SetRightBarNewMsgVisiable(true);
            }
        }
        else
        {
            SetRightBarNewMsgVisiable(false);
        }
        bIsRightBarMoving = false;
    }

    bool bIsBarShowingForGetHint;
    public bool BarShowingForGetHint
    {
        set
        {
            bIsBarShowingForGetHint = value;
        }
    }

    /// <summary>
    /// Ignored while the left bar is moving or while it is held open for a hint. bIsLeftBarMoving
    /// is cleared in EndLeftBarMove.
    /// </summary>
    public void HideMenuBars()
    {
        if (bIsLeftBarMoving || bIsBarShowingForGetHint)
        {
            return;
        }
        if(!IsBarHidden(Ltween))
        {
            Ltween.Toggle();
            bIsLeftBarMoving = true;
            if(HasMsgsOnLeftBar())
            {
                SetLeftBarNewMsgVisiable(true);
            }
        }
    }

    public void ShowMenuBars()
    {
        if(bIsLeftBarMoving || bIsBarShowingForGetHint)
        {
            return;
        }
        if(IsBarHidden(Ltween))
        {
            Ltween.Toggle();
            bIsLeftBarMoving = true;
        }
	}

    public void ShowLeftBar()
    {
        if (bIsLeftBarMoving || bIsBarShowingForGetHint)
        {
            return;
        }
        if (IsBarHidden(Ltween))
        {
            Ltween.Toggle();
            bIsLeftBarMoving = true;
        }
    }

    /// <summary>
    /// Unlike the left bar, no moving flag is set here.
    /// </summary>
    public void ShowRightBar()
	{
        if (bIsRightBarMoving || bIsBarShowingForGetHint)
        {
            return;
        }
        if (IsBarHidden(Rtween))
        {
            Rtween.Toggle();
        }
    }

    /// <summary>
    /// A bar counts as hidden only when its local x exactly equals the tween's "to" x. During the
    /// movement it reads as shown.
    /// </summary>
    bool IsBarHidden(TweenPosition tween)
    {
        return tween.transform.GetLocalPositionX() == tween.to.x;
    }

    /// <summary>
    /// The new-message badge is only turned on while the bar is hidden. Turning it off is always
    /// allowed.
    /// </summary>
    void SetLeftBarNewMsgVisiable(bool bVisible)
    {
        if (bVisible && !IsBarHidden(Ltween))
        {
            return;
        }
        LNewMsg.SetActive(bVisible);
    }

    /// <summary>
    /// Same rule as the left badge, applied to the right bar.
    /// </summary>
    void SetRightBarNewMsgVisiable(bool bVisible)
    {
        if(bVisible && !IsBarHidden(Rtween))
        {
            return;
        }
        RNewMsg.SetActive(bVisible);
    }

    /// <summary>
    /// The left bar has something to report when a suit can be mixed, the unfinished-mission
    /// counter is visible, or any chest is owned.
    /// </summary>
    bool HasMsgsOnLeftBar()
    {
        if (collectionScreenMgr.collectionSuitManager.HasMixable())
        {
            return true;
        }
        if (_missionNumShow.gameObject.activeSelf)
        {
            return true;
        }
        if (_gm._dataManager.chestTotalNum() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The right bar has something to report when any hero-skill ready effect is active.
    /// </summary>
    bool HasMsgsOnRightBar()
    {
        for (int i = 0; i < _heroSkillEffect.Length; i++)
        {
            if (_heroSkillEffect[i].activeSelf)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
	
	/// <summary>
	/// current is capped at total, so 7 of 5 shows 5/5 with a full bar. A total of 0 leaves the bar
	/// at 0 instead of dividing by zero.
	/// </summary>
	public void UpdateDailyMissionData()
	{
        bool completed = false;
        int current = dailyMissionMgr.CollectionData(dailyMissionMgr.currMission.type);
        int total = dailyMissionMgr.currMission.num[gameManager.Instance._hero][dailyMissionMgr.currMission.level];
        if (current >= total)
        {
            current = total;
            completed = true;
        }
        CommonMethods.DspNumNGUI(current, _missioncurrNum, false, NumAlignType.Right, 18);
        CommonMethods.DspNumNGUI(total, _missiontotalNum, false, NumAlignType.Left, 18);

        float value = 0f;
        if(total != 0)
        {
            value = (float)current / (float)total;
        }
		_missionprogressBar.value = value;

        TweenScale script = _missionprogressBar.transform.parent.GetComponent<TweenScale>();
        script.ResetToBeginning();
        script.PlayForward();
    }
	public void on1LibaoBuyButtonClicked()
	{
        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift_RMB1, BuyIapSucceed_1Libao);
    }
    /// <summary>
    /// Libao1Get is saved so that Start hides this pack's button on later launches.
    /// </summary>
    public void BuyIapSucceed_1Libao()
    {
        int gold = 200;
        _gm._dataManager.UpdateCoinNum(gold);
        updateCoinsNumShow(true);

        _gm._dataManager.updateSkill1Num(1);
        updateSkill1NumShow(true);
        _gm._dataManager.updateSkill2Num(1);
        updateSkill2NumShow(true);
        Debug.Log("buy 1Libao success");
        btn_libao1.SetActive(false);

        _gm._dataManager.Libao1Get = 1;
        BuriedPoint.Collect1Libao1Point();
    }
    public void ShowCWLibao()
    {
        libao_CW.SetActive(true);
        if (tsCWLibao == null)
            tsCWLibao = libao_CW.GetComponent<TweenScale>();
        tsCWLibao.ResetToBeginning();
        tsCWLibao.PlayForward();

    }
    TweenScale tsCWLibao;
    public void onCWLibaoBuyButtonClicked()
    {
        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift_CW, BuyIapSucceed_CWLibao);
    }
    /// <summary>
    /// With multiple at 1 the pack gives 500 coins and 168 gems, plus 5 skill1 and 3 skill2.
    /// </summary>
    public void BuyIapSucceed_CWLibao()
    {
        float multiple = 1;
        _gm._dataManager.UpdateCoinNum((int)(500f * multiple));
        updateCoinsNumShow(true);

        _gm._dataManager.UpdateGemsNum((int)(168f * multiple));
        updateGemNumShow(true);

        _gm._dataManager.updateSkill1Num(5);
        updateSkill1NumShow(true);
        _gm._dataManager.updateSkill2Num(3);
        updateSkill2NumShow(true);

        Debug.Log("buy CWLibao success");
    }

    public void on6zheLibaoBuyButtonClicked()
    {
        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift6zhe, BuyIapSucceed_6zheLibao);
    }
    /// <summary>
    /// 128 gems at multiple 1.
    /// </summary>
    public void BuyIapSucceed_6zheLibao()
    {
        float multiple = 1;
        _gm._dataManager.UpdateGemsNum((int)(128f * multiple));
        updateGemNumShow(true);
    }
    public void on7zheLibaoBuyButtonClicked()
    {
        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift7zhe, BuyIapSucceed_7zheLibao);
    }
    public void BuyIapSucceed_7zheLibao()
    {
        _gm._dataManager.updateSkill1Num(10);
        _gm._dataManager.updateSkill2Num(10);
        updateSkill1NumShow(true);
        updateSkill2NumShow(true);
    }
    public void on8zheLibaoBuyButtonClicked()
    {
        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift8zhe, BuyIapSucceed_8zheLibao);
    }
    /// <summary>
    /// 268 gems, plus 5 of each skill, at multiple 1.
    /// </summary>
    public void BuyIapSucceed_8zheLibao()
    {
        float multiple = 1;
        _gm._dataManager.UpdateGemsNum((int)(268f * multiple));
        _gm._dataManager.updateSkill1Num(5);
        _gm._dataManager.updateSkill2Num(5);
        updateGemNumShow(true);
        updateSkill1NumShow(true);
        updateSkill2NumShow(true);
    }

    public void onKey2BuyButtonClicked()
    {
        // With the limit switch on, the daily counter goes down when the purchase starts, before
        // BuyIap reports anything. A count of 0 or less blocks the purchase.
        if(SwitchControl.Instance.bBuyKeyLimit)
        {
            if(_gm._dataManager.dailyBuyKeyCnt_key <= 0)
            {
                Tooltip.Instance.ShowEasyTip("今日购买次数已用完！");
                return;
            }
            _gm._dataManager.dailyBuyKeyCnt_key--;
            Tooltip.Instance.ShowEasyTip("今日购买次数还剩：" + _gm._dataManager.dailyBuyKeyCnt_key);
        }
        IAPManager.Instance.BuyIap(IAPManager.IapType.Key2, BuyIapSucceed_Key2);
    }
    public void BuyIapSucceed_Key2()
    {
        _gm._dataManager.updateKey2Num(1);
        updateKey2NumShow(true);
        if (SwitchControl.Instance.bBuyKeyLimit)
        {
            Tooltip.Instance.ShowEasyTip(Words.BuySucess + "\r\n今日购买次数还剩：" + _gm._dataManager.dailyBuyKeyCnt_key);
        }
    }
    /// <summary>
    /// Same daily-limit rule as the single key, but with a separate counter for the gift pack.
    /// </summary>
    public void onKeyLibaoBuyButtonClicked()
    {
        if (SwitchControl.Instance.bBuyKeyLimit)
        {
            if (_gm._dataManager.dailyBuyKeyCnt_keyGift <= 0)
            {
                Tooltip.Instance.ShowEasyTip("今日购买次数已用完！");
                return;
            }
            _gm._dataManager.dailyBuyKeyCnt_keyGift--;             
        }
        IAPManager.Instance.BuyIap(IAPManager.IapType.GiftKeys, BuyIapSucceed_KeyLibao);
    }
    /// <summary>
    /// The pack gives 8 keys and 4 chests of type Chest4. The box and the chest badge are refreshed
    /// so the left-bar badge matches.
    /// </summary>
    public void BuyIapSucceed_KeyLibao()
    {
        _gm._dataManager.updateKey2Num(8);
        updateKey2NumShow(true);
        _gm._dataManager.updateChestNum(EItemSpVaule.Chest4, 4);
        box.updateItemState();
        UpdateTotalChestShow();
        if (SwitchControl.Instance.bBuyKeyLimit)
        {
            Tooltip.Instance.ShowEasyTip(Words.BuySucess+"\r\n今日购买次数还剩：" + _gm._dataManager.dailyBuyKeyCnt_keyGift);
        }
    }
    public void OnPlayFree1Clicked()
    {
        Debug.Log("看广告喽!!!===========>");
        ADManager.Instance.advertisement(ADManager.ADType.FromSkillButton, PlayADSucceed1);
    }
    public void OnPlayFree2Clicked()
    {
        Debug.Log("看广告喽!!!===========>");
        ADManager.Instance.advertisement(ADManager.ADType.FromSkillButton, PlayADSucceed2);
    }
    public void PlayADSucceed1()
    {
        ADRewardSkill(0);
    }
    public void PlayADSucceed2()
    {
        ADRewardSkill(1);
    }
    /// <summary>
    /// The skill is granted at full charge with an empty mask, and the day's ad count goes up. The
    /// time is saved as a DateTime string, which CheckToShowDailyADReward_skill parses. The next
    /// check is scheduled 3600 s later.
    /// </summary>
    void ADRewardSkill(int hero)
    {
        _gm._dataManager.setOwnSkill(hero, 1);
        _gm._dataManager.heroSkill[hero] = _gm._dataManager.HeroSkillValueMax[hero];
        UpdateHeroSkillState(0f, hero);
        UpdateHeroSkillButton(true, hero, true);
        _gm._dataManager.UpdataDailyADRewardNum_skill(hero, 1);
        SetShowDailyADReward_skillVisiable(hero, false);
        //记录下广告概率出现的时间
        _gm._dataManager.dailyADRewrdSkillTimer = System.DateTime.Now.ToString();
        //计时Invoke
        Invoke("CheckToShowDailyADReward_skill", 60 * 60);
    }

    /// <summary>
    /// A hero qualifies when the skill is owned, it has been used fewer than 3 times today, it is
    /// not currently ready, and at least 3600 s have passed since the last ad reward.
    /// </summary>
    public void CheckToShowDailyADReward_skill()
    {
        bool isAble = false;
        float adNextTimerBiggest = 0;
        if (_gm._dataManager.ownSkill[0] == 1 && _gm._dataManager.dailyADRewardNum_skill[0] < 3 && !_heroSkillEffect[0].activeSelf)
        {
            DateTime lastADTimer = DateTime.Parse(_gm._dataManager.dailyADRewrdSkillTimer);
            DateTime currentTimer = DateTime.Now;
            TimeSpan deltaTimer = currentTimer - lastADTimer;
            if (deltaTimer.TotalSeconds >= 60 * 60)
            {
                SetShowDailyADReward_skillVisiable(0, true);
                isAble = true;
            }
            else
            {
                adNextTimerBiggest = Mathf.Max(adNextTimerBiggest, (float)deltaTimer.TotalSeconds);
            }
        }
        if (_gm._dataManager.ownSkill[1] == 1 && _gm._dataManager.dailyADRewardNum_skill[1] < 3 && !_heroSkillEffect[1].activeSelf)
        {
            DateTime lastADTimer = DateTime.Parse(_gm._dataManager.dailyADRewrdSkillTimer);
            DateTime currentTimer = DateTime.Now;
            TimeSpan deltaTimer = currentTimer - lastADTimer;
            if (deltaTimer.TotalSeconds >= 60 * 60)
            {
                SetShowDailyADReward_skillVisiable(1, true);
                isAble = true;
            }
            else
            {
                adNextTimerBiggest = Mathf.Max(adNextTimerBiggest, (float)deltaTimer.TotalSeconds);
            }
        }
        isAble = false;
        if (isAble)
        {
            CancelInvoke("CheckToShowDailyADReward_skill");
            Invoke("CheckToShowDailyADReward_skill", (60 * 60) - adNextTimerBiggest);
        }
    }

    void SetShowDailyADReward_skillVisiable(int hero, bool bVisible)
    { 
    }

    /// <summary>
    /// Only the current hero's play-free button is destroyed.
    /// </summary>
    public void RemoveDailyADReward_skill()
    {
        if (_gm._hero == 0)
        {
            Destroy(playFree0);
        }
        else
        {
            Destroy(playFree1);
        } 
    }
}
