/*
 * Drives the start screen of the game. It sets up saved data and sound, shows the coin, gem and
 * level counters, and picks and unlocks one of three stage pages in a horizontal scroll view. It
 * chains one-time popups (notice, cash, first-charge, gift offers, start activity, slide tutorial)
 * through delayed Invoke calls and disable events. It grants in-app purchase rewards and loads the
 * "loading" scene for the chosen stage. Awake must create the save manager before Start reads
 * _datamanager, and most arrays here are parallel and indexed by stagePageIdx (0 to 2).
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class UIManagerForStartScene : MonoBehaviour
{
  
    /// <summary>
    /// 英雄1按钮
    /// </summary>
    public GameObject btnHero1;

    /// <summary>
    /// 英雄1描述
    /// </summary>
    public UILabel des;


    /// <summary>
    /// Extra description labels; nothing in this class writes to them.
    /// </summary>
    public UILabel des0;
    public UILabel des1;
    public UILabel des2;


    /// <summary>
    /// 开始按钮
    /// </summary>
    public GameObject startBtn;

   

    /// <summary>
    /// Targets for the per-hero pool coin counters drawn in Start.
    /// </summary>
    public Transform poolcoins0;
    public Transform poolcoins1;
    public Transform poolcoins2;


    /// <summary>
    /// Targets for the per-hero level counters drawn in Start.
    /// </summary>
    public Transform numLv_hero0;
    public Transform numLv_hero1;
    public Transform numLv_hero2;


    public Transform userCoins;
    public Transform userGems;

    /// <summary>
    /// Panel for the slot stage (page index 2), shown only when the server switch allows it.
    /// </summary>
    public GameObject stage3Panel;

    /// <summary>
    /// 分页
    /// </summary>
    public GameObject[] page;


    /// <summary>
    /// Shared save data, taken from SaveDataManager in Start; null before Start runs.
    /// </summary>
    DataManager _datamanager;



    /// <summary>
    /// 设置界面控制区域
    /// </summary>
    public GameObject closeSettingScreen;


    /// <summary>
    /// Grid whose UICenterOnChild reports which stage page is centred; its parent holds the
    /// UIScrollView that Start moves.
    /// </summary>
    public GameObject ghh;
    /// <summary>
    /// 退出界面控制区域
    /// </summary>
    public GameObject quitScreen;

    
    /// <summary>
    /// Parallel per-page arrays: stageWidgets, stagesNormal/stagesLocked (unlocked or locked art),
    /// and canUnlocks/cannotUnlocks (unlock mask when coins are enough or not).
    /// </summary>
    public GameObject[] stageWidgets;

    public GameObject[] stagesNormal;
    public GameObject[] stagesLocked;

    public GameObject[] canUnlocks;

    public GameObject[] cannotUnlocks;

    /// <summary>
    /// Index of the page that is shown now, 0 to 2; it selects the entry in every per-page array
    /// and, cast to HeroType, the chosen hero.
    /// </summary>
    public int stagePageIdx = 0;


    public SoundSetting soundSetting;

    /// <summary>
    /// 每个界面的按钮动画
    /// </summary>
    public Animator[] stageAnim;




    /// <summary>
    /// Sign-in panel; its two reward events are routed to MultiReward.
    /// </summary>
    public Sign sign;

    public TweenScale signBtnTs;






    /// <summary>
    /// 收藏界面单品展示区域
    /// </summary>
    public startCollectionItems collectionItems;
    



    /// <summary>
    /// Base data created in Awake and handed to each reward panel.
    /// </summary>
    BaseDataManager _bdm;


    /// <summary>
    /// Instantiated once per reward shown by MultiReward.
    /// </summary>
    public GameObject rewardMultiPrefab;


    /// <summary>
    /// Scroll offsets per page passed to MoveRelative: 0, -650 and 650.
    /// </summary>
    float[] stageOffset = {

        0,
        -10*65,
        10*65
        
    };



    /// <summary>
    /// Background texture; _texturebgs is indexed by page, so it needs an entry for every page.
    /// </summary>
    public UITexture _uitextureBg;
    public Texture[] _texturebgs;



    /// <summary>
    /// Set in Awake and overwritten by each new instance.
    /// </summary>
    public static UIManagerForStartScene Instance;



    public TeachView slideGuide;


    public GameObject effectCamera;
    


    /// <summary>
    /// Cached TweenScale components of the two gift panels; they are also used to reach the
    /// DisableEvent on the same objects when handlers are removed.
    /// </summary>
    private TweenScale ts1Libao;



    //#####################################################[Awake&Start]


    public GameObject libao_1RMB;


    public GameObject libao_CW;
    private TweenScale tsCWLibao;


    public StartActivity startActivity;


    public GameObject showDailyTip;

    public GameObject btn_doubleLibao;


    public GameObject showCash;

    public GameObject LBNoticeShow; 


    /// <summary>
    /// Runs before Start, so the save manager and base data exist by the time Start reads them.
    /// </summary>
    void Awake()
    {

        

        Instance = this;



        if (SaveDataManager.Instance == null)
        {

            // Init is then called on SaveDataManager.Instance, so the loaded prefab must set that
            // static itself or the next line fails.
            GameObject obj = Instantiate(Resources.Load("Prefab/SaveDataManager")) as GameObject;
            SaveDataManager.Instance.Init();

        }

        _bdm = new BaseDataManager();
        _bdm.Init();

        //soundManager
        DontDestroyOnLoad(GameObject.Find("SoundManager"));

        //更多游戏控制
        if (!PlatformInterface.getInstance().isMoreGame())
        {
            // Throws if this object has no child named "btn_moregame".
            transform.Find("btn_moregame").gameObject.SetActive(false);
        }
    }




    void Start()
    {

        // Every later step in Start reads this, so it must come first.
        _datamanager = SaveDataManager.Instance._dataManager;

        ghh.GetComponent<UICenterOnChild>().onCenter += onDragFinished;



        // Subscribed before SwitchStageNotify can run, so order results found by CheckOrder there
        // reach checkOlderBuyIapResult.
        IAPManager.Instance.onCherkOrderResult += checkOlderBuyIapResult;


        initmusic_sound();


        // Pages 0 and 2 are forced unlocked on every start; after this only page 1 can still be
        // locked.
        _datamanager.stageLockInfos[0] = 1;
        _datamanager.stageLockInfos[2] = 1;

        InitCollectionSuits();

        CommonMethods.DspNumNGUI((int)_datamanager.poolCoins[0], poolcoins0, false, NumAlignType.Center, 18);
        CommonMethods.DspNumNGUI((int)_datamanager.poolCoins[1], poolcoins1, false, NumAlignType.Center, 18);
        CommonMethods.DspNumNGUI((int)_datamanager.poolCoins[2], poolcoins2, false, NumAlignType.Center, 18);

        CommonMethods.DspNumNGUI(_datamanager.level[0], numLv_hero0, false, NumAlignType.Center, 18);
        CommonMethods.DspNumNGUI(_datamanager.level[1], numLv_hero1, false, NumAlignType.Center, 18);
        CommonMethods.DspNumNGUI(_datamanager.level[2], numLv_hero2, false, NumAlignType.Center, 18);

        CommonMethods.DspNumNGUI((int)_datamanager.gems, userGems, false, NumAlignType.Left, 18);
        // May add offline coin income before the coin counter is drawn.
        initUserCoins();


        soundSetting.InitData(_datamanager);




        // When the player comes back from scene index 2, the view jumps to the slot page;
        // otherwise it jumps to the highest page the coins reach.
        if (_datamanager.LastSceneIndex == 2)
        {

            UIScrollView sView = ghh.transform.parent.GetComponent<UIScrollView>();
            if (sView != null)
            {
                sView.MoveRelative(new Vector3(stageOffset[2], 0));
            }

        }
        else
        {
            // Starts at Length - 2, so with three limits only pages 1 and 0 are tested. With
            // limits 0 and 300 and 500 coins, i = 1 passes: the view moves by -650 and page 1's
            // background is used. If nothing passes, page 0 stays.
            for (int i = _datamanager.coinLimitToStage.Length - 2; i >= 0; i--)
            {

                if (_datamanager.coins >= _datamanager.coinLimitToStage[i])
                {

                    UIScrollView sView = ghh.transform.parent.GetComponent<UIScrollView>();
                    if (sView != null)
                    {
                        sView.MoveRelative(new Vector3(stageOffset[i], 0));

                        stagePageIdx = i;

                        if (_uitextureBg != null)
                        {
                            _uitextureBg.mainTexture = _texturebgs[stagePageIdx];
                        }
                    }




                    // Stops at the first page that passes, even when no scroll view was found.
                    break;
                }
            }

        }


        // SetStage takes 1-based stage numbers.
        for (int i = 1; i <= 3; i++)
        {
            SetStage(i);
        }


        //转盘事件处理
        sign.DailySignRewardEvent += DailySignReward;
        sign.TotalSignRewardEvent += TotalSignReward;

        sign.Init();
        // Opens the sign panel at once if today's sign-in is not done.
        CheckSign();


        unityPlatformMessageHandle.InitSelf();


        // 第一次进入显示滑动教学
        if (_datamanager.bFirstEnterStartScene)
        {
            // The slide tutorial is shown when the start activity panel is disabled, and only on
            // the first visit.
            startActivity.DisableEvent += ShowGuideTeach;
        }

        // Hidden until the server switch state is known; SwitchStageNotify may show it.
        SetSlotStageVisiable(false);
        


        if (btn_doubleLibao != null)
        {
            btn_doubleLibao.SetActive(false);
        }
        if (LBNoticeShow != null)
        {
            LBNoticeShow.SetActive(false);
        }
        // Runs the switch-dependent setup now if switches are already fetched, or later when the
        // fetch ends.
        if (NetManager.Instance.HasGetSwitch)
        {
            SwitchStageNotify();
        }
        else
        {
            NetManager.Instance.EndGetSwitchEvent += SwitchStageNotify;
        }


        // 配置表加载
        string strPath = Application.streamingAssetsPath + "/Config/Android/CN/";
        Tabletbl_fundation.Instance().Load(strPath + "tbl_fundation.dat", true);




    }

    /// <summary>
    /// Applies server switches: slot page visibility, pending order check, and the first-charge
    /// button. It then starts the popup chain.
    /// </summary>
    private void SwitchStageNotify()
    {
        if (NetManager.Instance.SwitchState(NetSevSwitchType.SlotStage))
        {
            SetSlotStageVisiable(true);
        }
        IAPManager.Instance.CheckOrder();
        if (NetManager.Instance.SwitchState(NetSevSwitchType.FirtCharge))
        {
            if (_datamanager.isFirstDailyCharge)
            {
                if (btn_doubleLibao != null)
                {
                    btn_doubleLibao.SetActive(true);
                }
               
            }
            else
            {
                if (btn_doubleLibao != null)
                {
                    btn_doubleLibao.SetActive(false);
                }
                
            }
        }
        else
        {
            // With the first-charge switch off, the first-charge offer is cleared in save data as
            // well as hidden.
            _datamanager.isFirstDailyCharge = false;
            if (btn_doubleLibao != null)
            {

                btn_doubleLibao.SetActive(false);

            }

        }



        // 放开开关
        if (!SaveDataManager.Instance._dataManager.haveShowLBNotice &&
            NetManager.Instance.SwitchState(NetSevSwitchType.LBNotice))
        {
            // Shows the notice once, tracked by haveShowLBNotice; this branch does not go on to
            // showtanchu. Invoke finds methods by name, so renaming showLBNotice breaks it.
            Invoke("showLBNotice", 0.5f);
        }
        else
        {
            showtanchu();
        }
    }
    void showLBNotice()
    {
        LBNoticeShow.SetActive(true);
        LBNoticeShow.GetComponent<TweenScale>().ResetToBeginning();
        LBNoticeShow.GetComponent<TweenScale>().PlayForward();
        SaveDataManager.Instance._dataManager.haveShowLBNotice = true;
    }
    /// <summary>
    /// Picks the next popup after 0.5 s: the cash popup the first time both the cash and slot
    /// switches are on, otherwise the first-charge tip.
    /// </summary>
    public void showtanchu() {
        if (NetManager.Instance.SwitchState(NetSevSwitchType.CashActivity) &&
                 NetManager.Instance.SwitchState(NetSevSwitchType.SlotStage))
        {
            if (!_datamanager.showCash)
            {
                Invoke("showCashMenu", 0.5f);
            }
            else
            {
                Invoke("showdailyMenu", 0.5f);
            }
        }         
        else
        {
            Invoke("showdailyMenu", 0.5f);
        }
   

    }

    /// <summary>
    /// Shows or hides the slot page and its tab; the first tab's parent moves from x -35 to 0 to
    /// make room when the slot page is shown.
    /// </summary>
    void SetSlotStageVisiable(bool bVisiable)
    {
        if (bVisiable)
        {
            stage3Panel.SetActive(true);
            page[2].transform.parent.gameObject.SetActive(true);

            page[0].transform.parent.SetLocalPositionX(0);
        }
        else
        {
            stage3Panel.SetActive(false);
            page[2].transform.parent.gameObject.SetActive(false);
         

            page[0].transform.parent.SetLocalPositionX(-35);
        }
    }

    /// <summary>
    /// Gift offer flow. It clears the first-visit flag and, if the PopGift switch is on, shows the
    /// 1-yuan gift until it is bought (Libao1Get != 0), then the other gift. Closing the gift
    /// either enters the stage or opens the start activity, depending on whether the start button
    /// began this flow.
    /// </summary>
    void TaoLu1() {
        _datamanager.bFirstEnterStartScene = false;

        if (!NetManager.Instance.SwitchState(NetSevSwitchType.PopGift)) return;

        if (_datamanager.Libao1Get == 0)
        {
            libao_1RMB.SetActive(true);
            if (ts1Libao == null)
            {
                ts1Libao = libao_1RMB.GetComponent<TweenScale>();
            }
            ts1Libao.ResetToBeginning();
            ts1Libao.PlayForward();
            if (bFirstClickedStartBtn)
            {
                libao_1RMB.GetComponent<DisableEvent>().DisableEvt += EnterScene;
            }
            else
            {
                libao_1RMB.GetComponent<DisableEvent>().DisableEvt += ShowStartActivity;
            }

        }
        else {
            // Once the 1-yuan gift is bought its panel is destroyed and only the other gift is
            // offered.
            Destroy(libao_1RMB);
            libao_CW.SetActive(true);
            if (tsCWLibao == null) 
            {
                tsCWLibao = libao_CW.GetComponent<TweenScale>();
            }
            tsCWLibao.ResetToBeginning();
            tsCWLibao.PlayForward();

            if (bFirstClickedStartBtn)
            {
                libao_CW.GetComponent<DisableEvent>().DisableEvt += EnterScene;
            }
            else
            {
                libao_CW.GetComponent<DisableEvent>().DisableEvt += ShowStartActivity;
            }
        }
    }

    /// <summary>
    /// Opens the start activity panel with a scale tween if it is hidden. It then removes itself
    /// from both gift panels' disable events, because TaoLu1 adds it again each time it runs.
    /// </summary>
    public void ShowStartActivity()
    {

        if (!startActivity.gameObject.activeSelf)
        {
            startActivity.gameObject.SetActive(true);
            startActivity.GetComponent<TweenScale>().ResetToBeginning();
            startActivity.GetComponent<TweenScale>().PlayForward();
        }


        if (ts1Libao != null)
        {
            ts1Libao.GetComponent<DisableEvent>().DisableEvt -= ShowStartActivity;
        }
        if (tsCWLibao != null)
        {
            tsCWLibao.GetComponent<DisableEvent>().DisableEvt -= ShowStartActivity;
        }
    }

    /// <summary>
    /// 显示滑动教学
    /// </summary>
    public void ShowGuideTeach()
    {


        // The PlayerPrefs key records that the slide tutorial was finished; if it is set, the
        // tutorial object is destroyed without being shown.
        if (PlayerPrefs.GetInt("TeachView_" + TeachType_View.SlideToStage.ToString(), 0) == 0)
        {
            slideGuide.gameObject.SetActive(true);
            slideGuide.EndEvent += EndGuideTeach;
        }
        else
        {
            Destroy(slideGuide.gameObject);
        }

        // Removed after the first call, so the tutorial check runs at most once per scene.
        startActivity.DisableEvent -= ShowGuideTeach;
 

    }

    /// <summary>
    /// Marks the tutorial as seen so ShowGuideTeach destroys it on later visits.
    /// </summary>
    void EndGuideTeach(TeachView sender)
    {
        PlayerPrefs.SetInt("TeachView_" + TeachType_View.SlideToStage.ToString(), 1);
        Destroy(slideGuide.gameObject);
    }

    void CheckSign()
    {
        if (SaveDataManager.Instance._dataManager.dailySigned == 0)
        {
            sign.gameObject.SetActive(true);
            TweenScale ts = sign.GetComponent<TweenScale>();

            ts.ResetToBeginning();
            ts.PlayForward();


        }
    }

    /// <summary>
    /// On the first visit, credits coins earned while away and then draws the coin counter. Pet
    /// suits raise the cap by min(10 × Hero0Suit[0], 110) and cut the interval by min(2 ×
    /// Hero1Suit[0], 20) seconds; for example, Hero0Suit[0] = 4 adds 40 to the cap.
    /// </summary>
    void initUserCoins()
    {
        if (_datamanager.bFirstEnterStartScene) //首次进入界面时收益
        {

            _datamanager.coinRecoverNum = new OtherSettingBaseData().InitDataByTable().coinRecoverNum;

            int pet_bonus_limit = 10 * _datamanager.Hero0Suit[0] >= 110 ? 110 : 10 * _datamanager.Hero0Suit[0];
            _datamanager.coinRecoverLimit = new OtherSettingBaseData().InitDataByTable().coinRecoverLimit + pet_bonus_limit;



            int pet_bonus_timer = 2 * _datamanager.Hero1Suit[0] >= 20 ? 20 : 2 * _datamanager.Hero1Suit[0];
            _datamanager.coinRecoverTimer = new OtherSettingBaseData().InitDataByTable().coinRecoverTime - pet_bonus_timer;




            if (_datamanager.coins < _datamanager.coinRecoverLimit)
            {
                // Income is capped at the gap to the limit. With a 300 s interval, 1000 s away, 5
                // coins per tick and 10 coins below the cap: count = 3, 15 is earned, and 10 is
                // added.
                int delta = _datamanager.coinRecoverLimit - _datamanager.coins;



                // lastCoinTick is read as DateTime ticks; if the device clock moved backwards
                // passSecond is negative and count is held at 0, so no coins are taken.
                System.DateTime oldTime = new System.DateTime(_datamanager.lastCoinTick);
                System.DateTime nowTime = System.DateTime.Now;

                System.TimeSpan sp = nowTime.Subtract(oldTime);
                float passSecond = (float)sp.TotalSeconds;



                // The seconds are truncated to int before the integer division, so a partial
                // interval earns nothing.
                int count = Math.Max(0, (int)passSecond / _datamanager.coinRecoverTimer);
                int addupNum = count * _datamanager.coinRecoverNum > delta ? delta : count * _datamanager.coinRecoverNum;
                _datamanager.coins = _datamanager.coins + addupNum;


            }
        }

        CommonMethods.DspNumNGUI((int)_datamanager.coins, userCoins, false, NumAlignType.Left, 18);


    }

    /// <summary>
    /// Music setting 1 plays the background music with effects on; any other value stops the music
    /// and mutes both music and effects.
    /// </summary>
    void initmusic_sound()
    {

        if (_datamanager.music == 1)
        {
            SoundManager.Instance.PlayMusicSound(soundSetting.bgMusicType, true);
            SoundManager.Instance.IsPlayFxVolume(true);
        }
        else
        {
            SoundManager.Instance.StopMusicSound(soundSetting.bgMusicType);
            SoundManager.Instance.IsPlayMusicVolume(false);
            SoundManager.Instance.IsPlayFxVolume(false);
        }
    }



    /// <summary>
    /// 滑动监听事件
    /// </summary>
    /// <param name="obj"></param>
    void onDragFinished(GameObject obj)
    {

        // Reads the page number from the last character of the centred child's name: a name ending
        // in "2" gives page index 1. int.Parse throws if that character is not a digit.
        string name = ghh.GetComponent<UICenterOnChild>().centeredObject.gameObject.name.ToString();
        int pageIdx = int.Parse(name.Substring(name.Length - 1, 1)) - 1;
        if (stagePageIdx != pageIdx)
        {
            if (_uitextureBg != null)
            {
                _uitextureBg.mainTexture = _texturebgs[pageIdx];
            }

            SoundManager.Instance.PlaySoundOverlap(SoundType.sys_slide);
            stagePageIdx = pageIdx;
        }


        // Hides every page, widget and looping animation, then shows only the current page's, so
        // exactly one page is active after a drag.
        foreach (GameObject item in page)
        {
            item.SetActive(false);
        }

        foreach (GameObject item in stageWidgets)
        {
            item.SetActive(false);
        }

        foreach (Animator item in stageAnim)
        {
            item.SetBool("bLooping", false);
        }

        page[stagePageIdx].SetActive(true);
        stageWidgets[stagePageIdx].SetActive(true);



        bool isUnlocked = _datamanager.stageLockInfos[stagePageIdx] == 1 ? true : false;
        bool isCoinsUp = _datamanager.coins >= _datamanager.coinLimitToStage[stagePageIdx];
        // The start button tweens and is coloured only when the page is unlocked and the coins
        // meet its limit; otherwise it is greyed and its tween is stopped.
        if (isUnlocked && isCoinsUp)
        {
            startBtn.GetComponent<TweenScale>().enabled = true;
            GrayUIController.Instance.ChangeUISpriteToGray(startBtn.GetComponent<UISprite>(), false);

            stageAnim[stagePageIdx].SetBool("bLooping", true);
        }
        else
        {

            startBtn.GetComponent<TweenScale>().enabled = false;
            GrayUIController.Instance.ChangeUISpriteToGray(startBtn.GetComponent<UISprite>(), true);
        }

        des.text = Words.stageDes[stagePageIdx];



        Debug.Log("stagePageIdx==================" + stagePageIdx);




    }

    /// <summary>
    /// Tapping a locked page that the coins can afford plays the unlock animation, unlocks it after
    /// 1 s and plays the sound at 0.45 s. Otherwise it shows the lock or condition tip for the
    /// page.
    /// </summary>
    public void OnLockMaskClick()
    {


        if (_datamanager.stageLockInfos[stagePageIdx] == 0)
        {
           
            if (_datamanager.coins >= _datamanager.coinLimitToStage[stagePageIdx])
            {
                canUnlocks[stagePageIdx].GetComponent<Animator>().SetTrigger("unlock");
                StartCoroutine(UnLockStage(1.0f));

                Invoke("PlayUnlockSound", 0.45f);
               

            }
            else
            {
                Tooltip.Instance.ShowEasyTip(Words.stageLockInfo[stagePageIdx]);
            }
            
        }
        else
        {
            if (_datamanager.coins < _datamanager.coinLimitToStage[stagePageIdx])
            {
                Tooltip.Instance.ShowEasyTip(Words.stageCondition[stagePageIdx]);
            }

        }
    }


    /// <summary>
    /// 播放解锁的声音
    /// </summary>
    void PlayUnlockSound()
    {
        SoundManager.Instance.PlaySoundOverlap(SoundType.sys_unlock);
    }


    /// <summary>
    /// Captures stagePageIdx before waiting, so changing page during the 1 s delay does not
    /// redirect the unlock. The coroutine body runs up to the first yield inside StartCoroutine,
    /// which is why SetStage's temporary index switch takes effect.
    /// </summary>
    IEnumerator UnLockStage(float delay)
    {

        

        int idx = stagePageIdx;
        yield return new WaitForSeconds(delay);

        canUnlocks[idx].SetActive(false);
        stagesLocked[idx].SetActive(false);
        stagesNormal[idx].SetActive(true);


        _datamanager.stageLockInfos[idx] = 1;
        // Persists the lock state at once, not only on pause or quit.
        _datamanager.SaveStageLockData();




        GrayUIController.Instance.ChangeUISpriteToGray(startBtn.GetComponent<UISprite>(), false);
        startBtn.GetComponent<BoxCollider>().enabled = true;
        startBtn.GetComponent<TweenScale>().enabled = true;



    }





    /// <summary>
    /// Set on the first start-button press that opens the gift flow, so later presses enter the
    /// scene directly and closing a gift enters the scene.
    /// </summary>
    private bool bFirstClickedStartBtn;
    public void btnStartClick()
    {

        if (!bFirstClickedStartBtn && NetManager.Instance.SwitchState(NetSevSwitchType.PopGift))
        {
            bFirstClickedStartBtn = true;
            TaoLu1();
            return;
        }

        EnterScene();

    }

    /// <summary>
    /// Removes itself from both gift disable events first, so it is not called again by a later
    /// close. It then checks the coin limit for the current page, whether locked or not, and shows
    /// the matching tip and stops if the coins are short.
    /// </summary>
    void EnterScene() 
    {
        
        if (ts1Libao != null)
        {
            ts1Libao.GetComponent<DisableEvent>().DisableEvt -= EnterScene;
        }
        if (tsCWLibao != null)
        {
            tsCWLibao.GetComponent<DisableEvent>().DisableEvt -= EnterScene;
        }

        if (_datamanager.stageLockInfos[stagePageIdx] == 0)
        {
           

            if (_datamanager.coins < _datamanager.coinLimitToStage[stagePageIdx])
            {
                Tooltip.Instance.ShowEasyTip(Words.stageLockInfo[stagePageIdx]);            
                return;
            }
        }
        else
        {
            if (_datamanager.coins < _datamanager.coinLimitToStage[stagePageIdx])
            {
                Tooltip.Instance.ShowEasyTip(Words.stageCondition[stagePageIdx]);
                return;
            }
        }



        // The page index doubles as HeroType: the Slots value goes to the slots scene and the
        // other pages go to the main scene, always through the "loading" scene.
        if (stagePageIdx == (int)HeroType.Slots)
        {
            _datamanager.setGotoSceneName(sceneType.slots.ToString());
        }
        else
        {
            _datamanager.setGotoSceneName(sceneType.main.ToString());
        }

        

        SceneManager.LoadScene("loading");

        
        // SceneManager.LoadScene finishes switching on the next frame, so this assignment still
        // runs.
        _datamanager.curChooseHero = (HeroType)stagePageIdx;
    }



    /// <summary>
    /// 设置当前关卡，锁定状态
    /// </summary>
    /// <param name="stage"></param>
    void SetStage(int stage)
    {

        if (stage < 1 || stage > 3)
        {
            Debug.LogError("SetStage error!!   stage=" + stage);
            return;
        }

        int idx = stage - 1;


        if (_datamanager.stageLockInfos[idx] == 1)
        {

            if (_datamanager.coins >= _datamanager.coinLimitToStage[idx])
            {
                stagesNormal[idx].SetActive(true);
                stagesLocked[idx].SetActive(false);


                GrayUIController.Instance.ChangeUISpriteToGray(startBtn.GetComponent<UISprite>(), false);

            }
            else
            {
                stagesNormal[idx].SetActive(false);
                stagesLocked[idx].SetActive(true);
            }

            canUnlocks[idx].SetActive(false);
            cannotUnlocks[idx].SetActive(false);

        }
        else
        {
            stagesNormal[idx].SetActive(false);
            stagesLocked[idx].SetActive(true);

            if (_datamanager.coins >= _datamanager.coinLimitToStage[idx])
            {
                canUnlocks[idx].SetActive(true);
                cannotUnlocks[idx].SetActive(false);

                // Greys the start button using a three-argument overload of ChangeUISpriteToGray.
                GrayUIController.Instance.ChangeUISpriteToGray(startBtn.GetComponent<UISprite>(), true, false);

                // Triggers the unlock animation and coroutine straight away for an affordable
                // locked stage: stagePageIdx points at idx for the call, then back at the page
                // currently shown.
                int shownIdx = stagePageIdx;
                stagePageIdx = idx;
                OnLockMaskClick();
                stagePageIdx = shownIdx;

            }
            else
            {
                canUnlocks[idx].SetActive(false);
                cannotUnlocks[idx].SetActive(true);
            }
        }




    }





    /// <summary>
    /// 更新金币界面
    /// </summary>
    public void updateCoinsNumShow( bool bShake=true)
    {
        // Passed as the coin refresh callback to each reward panel; bShake is forwarded to the
        // counter draw.
        CommonMethods.DspNumNGUI((int)_datamanager.coins, userCoins, bShake, NumAlignType.Left, 18);
    }

    /// <summary>
    /// 更新宝石界面
    /// </summary>
    public void updataGemsNumShow(bool bShake = true)
    {

        CommonMethods.DspNumNGUI((int)_datamanager.gems, userGems, bShake, NumAlignType.Left, 18);
    }





    /// <summary>
    /// 最上方收藏界面的套装列表
    /// </summary>
    public UISprite[] collectionSuitList_tomato;
    public UISprite[] collectionSuitList_onion;




    /// <summary>
    /// 初始化套装收藏界面剪影
    /// </summary>
    void InitCollectionSuits()
    {


        foreach (UISprite item in collectionSuitList_tomato)
        {
            item.enabled = false;
        }
        foreach (UISprite item in collectionSuitList_onion)
        {
            item.enabled = false;
        }


        if (_datamanager.suitData != string.Empty)
        {
            //准备工作
            string[] suitIdAndCnt = _datamanager.suitData.Split(new char[] { '/' });
            Debug.Log("_datamanager.suitData ==" + _datamanager.suitData);
            //获取套装ID和拥有数量
            for (int i = 0; i < suitIdAndCnt.Length; i++)
            {
                string[] id_cnt = suitIdAndCnt[i].Split(new char[] { ':' });
                int pieceCnt = int.Parse(id_cnt[1]);
                if (pieceCnt > 0)
                {
                    int suitId = int.Parse(id_cnt[0]);

                    if (suitId < 18)
                    {
                        collectionSuitList_tomato[suitId].enabled = true;
                    }
                    else
                    {
                        collectionSuitList_onion[suitId - 18].enabled = true;
                    }

                }

            }

        }





    }

    //#####################################################[ 签到界面]



    /// <summary>
    /// 天签到奖励
    /// </summary>
    /// <param name="day"></param>
    void DailySignReward(int day)
    {
        // Looks up the sign table row for the day and shows its single reward through MultiReward.
        TableItemtbl_sign item = Tabletbl_sign.Instance().FindItem(day);


        List<RewardInfo> list = new List<RewardInfo>();
        RewardInfo rwInfo = new RewardInfo();
        rwInfo.type = item.m_resulttype;
        rwInfo.count = item.m_count;
        list.Add(rwInfo);

        MultiReward(list);

    }

    /// <summary>
    /// 总签到奖励
    /// </summary>
    /// <param name="totalDay"></param>
    void TotalSignReward(int totalDay)
    {
        TableItemtbl_sign item = Tabletbl_sign.Instance().FindItem(totalDay);
        // MultiReward credits the reward; coins are not added here as well.


        List<RewardInfo> list = new List<RewardInfo>();
        RewardInfo rwInfo = new RewardInfo();
        // Uses the row's total-sign fields instead of the daily ones.
        rwInfo.type = item.m_totalresulttype;
        rwInfo.count = item.m_totalcount;
        list.Add(rwInfo);


        MultiReward(list);
    }



    /// <summary>
    /// 奖励界面
    /// </summary>
    /// <returns></returns>
    public RewardMulti MultiReward(List<RewardInfo> list)
    {

        effectCamera.SetActive(false);

        GameObject obj = Instantiate(rewardMultiPrefab);
        RewardMulti multi = obj.GetComponent<RewardMulti>();

        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;

        multi.Reset();
        multi.SetTitleForMission(false);
        multi.UpdateUICoin += updateCoinsNumShow;
        multi.UpdateUIGem += updataGemsNumShow;
        multi.SetManagers(_bdm, _datamanager);

        foreach (RewardInfo item in list)
        {
            multi.AddItem(item.type, item.count);
        }

        multi.Process();
        multi.SetMaskVisiable(true);


        return multi;
    }







    /// <summary>
    /// The same five save groups are written on quit, on pause and on focus loss, so progress is
    /// kept however the app stops.
    /// </summary>
    void OnApplicationQuit()
    {

        BuriedPoint.CollectPoint_onEnd();

        if (_datamanager != null)
        {
            _datamanager.SaveMusicData();
            _datamanager.SaveStageLockData();

            _datamanager.SaveSignData();
            _datamanager.Save1LibaoData();
            _datamanager.SaveUserInfo();
        }


    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            BuriedPoint.CollectPoint_onPause();

            _datamanager.SaveMusicData();
            _datamanager.SaveStageLockData();

            _datamanager.SaveSignData();
            _datamanager.Save1LibaoData();
            _datamanager.SaveUserInfo();
        }
        else
        {
            // On resume, both this and OnApplicationFocus(true) may report a resume to
            // BuriedPoint.
            BuriedPoint.CollectPoint_onResume();

        }


    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            BuriedPoint.CollectPoint_onResume();
        }
        else
        {
            BuriedPoint.CollectPoint_onPause();
            if (_datamanager != null)
            {
                _datamanager.SaveMusicData();
                _datamanager.SaveStageLockData();

                _datamanager.SaveSignData();
                _datamanager.Save1LibaoData();
                _datamanager.SaveUserInfo();
            }
        }

    }





    public void OnMoveGameClicked()
    {
        if (PlatformInterface.getInstance().isMoreGame())
        {
            PlatformInterface.getInstance().clickMoreGame();
        }
    }





    public void OnSignButtonClicked()
    {
        effectCamera.SetActive(false);
        sign.gameObject.SetActive(true);
        TweenScale ts = sign.GetComponent<TweenScale>();

        ts.ResetToBeginning();
        ts.PlayForward();
    }





    public void on1LibaoClosedButtonClicked()
    {

        


    }

    /// <summary>
    /// Detaches EnterScene from the gift close before buying, so closing the panel during the
    /// purchase does not enter the stage; the success callback enters it instead.
    /// </summary>
    public void on1LibaoBuyButtonClicked()
    {

        if (bFirstClickedStartBtn)
        {
            ts1Libao.GetComponent<DisableEvent>().DisableEvt -= EnterScene;
        }


        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift_RMB1, BuyIapSucceed_1Libao);

    }

    /// <summary>
    /// 1-yuan gift reward: 200 coins and one of each skill. Libao1Get = 1 makes TaoLu1 offer the
    /// other gift from then on.
    /// </summary>
    public void BuyIapSucceed_1Libao()
    {
        float ratio = 1f;

        _datamanager.UpdateCoinNum((int)(200 * ratio));
        updateCoinsNumShow(true);


        _datamanager.updateSkill1Num(1);
        _datamanager.updateSkill2Num(1);



        Debug.Log("buy 1Libao success");
        _datamanager.Libao1Get = 1;
        BuriedPoint.Collect1Libao1Point();



        startActivity.Invalid1LibaoButton();

        if (bFirstClickedStartBtn)
        {
            EnterScene();
        }
        else 
        {
            // Redraws all three pages because the added coins may make a locked page affordable,
            // and SetStage then unlocks it.
            ShowStartActivity();
            for (int i = 1; i <= 3; i++)
            {
                SetStage(i);
            }
        }
    }



    public void onCWLibaoBuyButtonClicked()
    {
        if (bFirstClickedStartBtn)
        {
            tsCWLibao.GetComponent<DisableEvent>().DisableEvt -= EnterScene;
        }





        IAPManager.Instance.BuyIap(IAPManager.IapType.Gift_CW, BuyIapSucceed_CWLibao);



    }

    /// <summary>
    /// Other gift reward: 500 coins, 168 gems, five of skill 1 and three of skill 2, followed by
    /// the same enter-or-refresh step as the 1-yuan gift.
    /// </summary>
    public void BuyIapSucceed_CWLibao()
    {
        float ratio = 1f;

        _datamanager.UpdateCoinNum((int)(500 * ratio));
        updateCoinsNumShow(true);
        _datamanager.UpdateGemsNum((int)(168 * ratio));
        updataGemsNumShow(true);


        _datamanager.updateSkill1Num(5);
        _datamanager.updateSkill2Num(3);



        Debug.Log("buy CWLibao success");



        if (bFirstClickedStartBtn)
        {
            EnterScene();
        }
        else 
        {
            ShowStartActivity();
            for (int i = 1; i <= 3; i++)
            {
                SetStage(i);
            }
        }

        



    }






    /// <summary>
    /// Shows the first-charge tip only while the first-charge switch is on and the offer is unused.
    /// </summary>
    private void showdailyMenu()
    {

        if (!NetManager.Instance.SwitchState(NetSevSwitchType.FirtCharge)) return;

        if (_datamanager.isFirstDailyCharge)
        {
            showDailyTip.SetActive(true);
            showDailyTip.GetComponent<TweenScale>().ResetToBeginning();
            showDailyTip.GetComponent<TweenScale>().PlayForward();
        }
    }

    /// <summary>
    /// Direct first-charge purchase callback: 100 gems, clears the first-charge offer, saves all
    /// data at once and hides the button.
    /// </summary>
    private void buy6yuanGem()
    {

        float ratio = 1f;

        _datamanager.UpdateGemsNum((int)(100 * ratio));
        CommonMethods.DspNumNGUI((int)_datamanager.gems, userGems, false, NumAlignType.Left, 18);
        _datamanager.isFirstDailyCharge = false;
        SaveDataManager.Instance._dataManager.SaveAllData();

        btn_doubleLibao.SetActive(false);
    }
    public void pay6yuan()
    {
        IAPManager.Instance.BuyIap(IAPManager.IapType.BuyGem_RMB5, buy6yuanGem);
    }


    /// <summary>
    /// Shown at most once, because showCash is set before the popup opens.
    /// </summary>
    public void showCashMenu()
    {
        if (!_datamanager.showCash)
        {
            if (showCash != null)
            {
              
                    _datamanager.showCash = true;
                    showCash.SetActive(true);
                    showCash.GetComponent<TweenScale>().ResetToBeginning();
                    showCash.GetComponent<TweenScale>().PlayForward();
                
            }
        }
       
    }

    public void gotoCashStage()
    {
        SaveDataManager.Instance._dataManager.setGotoSceneName(sceneType.slots.ToString());
        // Always goes to the slots scene through "loading", whatever page is shown.
        Application.LoadLevel("loading");
    }

    public void closeCash() {
        Invoke("showdailyMenu", 0.5f);
    }
   
    /// <summary>
    /// Closing the first-charge tip on the first visit moves on to the gift offer.
    /// </summary>
    public void closeDailyMenu()
    {
        if (_datamanager.bFirstEnterStartScene)
        {
            TaoLu1();
        }
    }


    /// <summary>
    /// Grants rewards for orders reported by IAPManager's order check, using the same grant methods
    /// as direct purchases where they exist. Gem packs grant 50, 666 or 1388 gems; prop packs add
    /// skills. Types not listed are ignored.
    /// </summary>
    public void checkOlderBuyIapResult(IAPManager.IapType iapType)
    {
        switch (iapType)
        {
            case IAPManager.IapType.Gift_RMB1:

                BuyIapSucceed_1Libao();
                break;

            case IAPManager.IapType.Gift_CW:

                BuyIapSucceed_CWLibao();

                break;
            case IAPManager.IapType.Gift6zhe:
                BuyIapSucceed_6zheLibao();

                break;

            case IAPManager.IapType.Gift7zhe:

                BuyIapSucceed_7zheLibao();

                break;

            case IAPManager.IapType.Gift8zhe:
                BuyIapSucceed_8zheLibao();
                break;

            case IAPManager.IapType.Key2:

                BuyIapSucceed_Key2();

                break;

            case IAPManager.IapType.GiftKeys:
                BuyIapSucceed_KeyLibao();
                break;
            case IAPManager.IapType.DelAD_RMB1:
                _datamanager.ADCanceled = 1;
                break;

            case IAPManager.IapType.BuyGem_RMB5:
            case IAPManager.IapType.BuyGem_RMB60:
            case IAPManager.IapType.BuyGem_RMB120:

                float ratio1 = 1f;
                int added = 0;
                int basic = 0;
                if (iapType == IAPManager.IapType.BuyGem_RMB5)
                {
                    basic = 50;
                }
                else if (iapType == IAPManager.IapType.BuyGem_RMB60)
                {

                    basic = 666;
                }
                else if (iapType == IAPManager.IapType.BuyGem_RMB120)
                {

                    basic = 1388;
                }
                _datamanager.UpdateGemsNum((int)((basic + added) * ratio1));
                updataGemsNumShow();
                break;

            case IAPManager.IapType.Prop_wall_RMB6:
                _datamanager.updateSkill1Num(3);


                break;
            case IAPManager.IapType.Prop_push_RMB6:

                _datamanager.updateSkill2Num(2);

                break;
            case IAPManager.IapType.Prop_wallAndPush_RMB30:
                _datamanager.updateSkill1Num(10);

                _datamanager.updateSkill2Num(10);


                break;
        }

    }

    /// <summary>
    /// Key gift: 8 keys and 4 Chest4 chests. With the daily buy limit switch on, the tip shows the
    /// remaining key-gift buys for today.
    /// </summary>
    public void BuyIapSucceed_KeyLibao()
    {

        _datamanager.updateKey2Num(8);
        _datamanager.updateChestNum(EItemSpVaule.Chest4, 4);

        if (SwitchControl.Instance.bBuyKeyLimit)
        {
           
                Tooltip.Instance.ShowEasyTip(Words.BuySucess + "\r\n今日购买次数还剩：" + _datamanager.dailyBuyKeyCnt_keyGift);
            
        }


    }

    /// <summary>
    /// One key. The tip shows the remaining single-key buys for today when the limit switch is on.
    /// </summary>
    public void BuyIapSucceed_Key2()
    {

        _datamanager.updateKey2Num(1);

        if (SwitchControl.Instance.bBuyKeyLimit)
        {
          
                Tooltip.Instance.ShowEasyTip(Words.BuySucess + "\r\n今日购买次数还剩：" + _datamanager.dailyBuyKeyCnt_key);
            
        }
    }

    /// <summary>
    /// Discount gift rewards: 128 gems for this one, 10 of each skill for the next, and 268 gems
    /// plus 5 of each skill for the last.
    /// </summary>
    public void BuyIapSucceed_6zheLibao()
    {

        float ratio = 1f;

        _datamanager.UpdateGemsNum((int)(128 * ratio));
        updataGemsNumShow(true);

    }

    public void BuyIapSucceed_7zheLibao()
    {

        _datamanager.updateSkill1Num(10);

        _datamanager.updateSkill2Num(10);

    }

    public void BuyIapSucceed_8zheLibao()
    {
        float ratio = 1f;

        _datamanager.UpdateGemsNum((int)(268 * ratio));

        _datamanager.updateSkill1Num(5);
        _datamanager.updateSkill2Num(5);


        updataGemsNumShow(true);
    }

}
