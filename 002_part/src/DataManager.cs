/*
 * Keeps the player's saved progress in memory and writes it back to Unity PlayerPrefs, using the
 * AntiCheat ObscuredPrefs and ObscuredInt types for currencies, keys, chests, pool coins and the
 * password. The constructor loads every value once. It then compares the stored day with today and
 * sets the static bNewDay flag, which CheckIsNewday later uses to reset the daily counters.
 * SetGameManager must run before any method that reads _gm or the tuning data it copies, such as
 * level-up, pool-coin and suit updates. During play the update methods change only the fields;
 * nothing reaches storage until one of the Save methods runs, and SaveAllData writes nearly
 * everything.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// One instance holds all persistent player state; fields are public so UI and game code read and
/// change them directly, and the Save methods copy them back to storage.
/// </summary>
public class DataManager
{
    /// <summary>
    /// These tuning fields stay null or zero until SetGameManager copies them from the
    /// other-settings table; skill and suit code that reads them before then fails or sees zeros.
    /// </summary>
    public int[] HeroSkillValueMax=null;
    public float[] HeroSkillTimer = null;
    public int initHeroSuit = 0;
    public float OnionSkillTunableTimer;

    /// <summary>
    /// Starting pool coins per hero, used as the default in getPoolCoins: hero 0 starts with 300,
    /// hero 1 with 1500, hero 2 with 100.
    /// </summary>
    private int[] initPoolCoins = new int[] { 300, 1500,100 };
    private int[] initHeroSkillValue = new int[] {0,0,0};

    private const int initcalcCoins = 0;
    private const int initCalcPollCoins = 0;
    private const int initGems = 50;
    private const int initItemCoins = 0;
    private const int initLevel = 1;
    private const int initComboNum = 1;
    private const int initSkill1 = 0;
    private const int initSkill2 = 0;
    private const int initDailyCoins = 0;
    private const int initLevelUp = 0;
    private const int initLaBa = 0;
    private const int initdailyGems = 0;
    private const int initdailyEggs = 0;

    /// <summary>
    /// updateCalcPoolCoins counts PoolOffset multiples of the hero's coin rate before it moves
    /// coins into the pool.
    /// </summary>
    private const int PoolOffset = 10;

    private const int initOwnHeroSkill = 0;
    private const int initKey1Num = 2;
    private const int initKey2Num = 0;
    private const int initChestNum = 0;
    private const int initStageLockInfo = 0;

    private const int init1stCombo = 0;
    private const int initFreeLabaNum = 0;
    private const int initFreeLabaNum1st = 0;
    /// <summary>
    /// A boss id of -1 is the stored default and the value UpdateCurrentBossId writes when no id is
    /// passed.
    /// </summary>
    public const int initCurrentBossId = -1;

    public string initGotoSceneName = "main";
    /// <summary>
    /// One character per monster kind, '1' for seen; IsMonsterSpawned and SetMonsterSpawned index
    /// into this 22-character string.
    /// </summary>
    public string initMonsterSpawnedData = "0000000000000000000000";
    public string initDailyMissionIDs = string.Empty;
    public string initDailyMissionNum = string.Empty;

    public const int MaxCombo = 20;
    public const int heroNum = 3;
    public const int heroSuitNum = 2;
    public const int MaxLimitUnit = 10;
    /// <summary>
    /// Cap on the suit bonus added to coinRecoverLimit: 10 per level of Hero0Suit[0], at most 110.
    /// </summary>
    public const int MaxLimitOffset = 110;
    public const int MaxTimeUnit = 2;
    public const int MaxTimeOffset = 20;
    public const int ChestNums = 4;
    public const int StageNums = 3;

    /// <summary>
    /// Coin threshold per stage; UpdateCoinNum checks index 1, so holding 500 or more coins on the
    /// Apple hero triggers the switch-scene teaching or the many-coins action.
    /// </summary>
    public int[] coinLimitToStage = new int[StageNums] { 0, 500, 0 };

    public int[] Hero0SuitReward;
    public int[] Hero1SuitReward;

    public int Hero0SuitBaseTimer;
    public int Hero1SuitBaseTimer;
    public int Hero0SuitTimerUnit;
    public int Hero1SuitTimerUnit;
    public int Hero0SuitMaxTimerOffset;
    public int Hero1SuitMaxTimerOffset;  

    public int initDailyMissionCurrIdx;

    public int[] giftCoinNum_NoCoin = new int[2] { 100, 300 };
    public int[] gift4FstNoCoin = new int[2]{0, 0};    
    
    public const int maxDailyADReward_shop = 20;
    public const int maxDailyADReward_skill = 3;
    public string dailyADRewrdSkillTimer = string.Empty;

    public const float minLoadingSeconds = 3600f;
    public const int maxDailyBuyKeyCnt = 20;
    /// <summary>
    /// These three purchase counters are set back to maxDailyBuyKeyCnt by ClearDailyData, and init
    /// uses the same value when nothing is stored.
    /// </summary>
    public int dailyBuyKeyCnt_key = maxDailyBuyKeyCnt;
    public int dailyBuyKeyCnt_keyGift = maxDailyBuyKeyCnt;
    public int dailyBuyKeyCnt_shopKey = maxDailyBuyKeyCnt;
    public int dailySecondTurnplate_item = 20;
    public int dailySecondTurnplate_gem = 20;
    
    public bool isFirstDailyCharge = true;

    public bool bFirstEnterStartScene = true;
    public bool haveShowLBNotice = false;
    public bool showCash = false;

    public const int maxJackpotPoint_3rd = 30;

    public const int chongzhiCardNum = 3;
    public const int shoppingCardNum = 2;

    private const string P_EXP = "EXP";
    private const string P_COIN = "COINS";
    private const string P_GEM = "GEMS";
    private const string P_PROPCOIN = "PROPSCOINS";
    private const string P_SKILL1 = "SKILL1NUM";
    private const string P_SKILL2 = "SKILL2NUM";
    private const string P_COMBO_NUMBER = "COMBONUM";
    private const string P_PLAY_LEVEL = "PLAYERLEVEL";
    private const string P_POOLCOIN = "POOLCOINS";
    private const string P_CALCPOOLCOIN = "CALCPOOLCOINS";
    private const string P_DATE = "DATE";
    private const string P_COINDATE = "COINDATE";
    private const string P_ALLLABA = "ALLLABANUM";
    private const string P_DAILYLABA = "TODAYLABANUM";
    private const string P_DAILYGETCOINS = "TODAYCOINS";
    private const string P_DAILYLEVELUP = "TODAYLEVELUP";
    private const string P_DAILYEGG = "TODAYEGGS";
    private const string P_DAILYGEMS = "TODAYGEMS";
    private const string P_DAILYKILLMONSTERS = "TODAYKILLMONSTERS";
    private const string P_DAILYGETBAOXIANGNUM = "TODAYGETBAOXIANGNUM";
    private const string P_DAILYOPENBAOXIANGNUM = "TODAYOPENBAOXIANGNUM";
    private const string P_DAILYCOMBOS = "TODAYCOMBOS";

    private const string P_OWNHEROSKILL = "OWNHEROSKILL";
    private const string P_HEROSKILL = "HEROSKILL";
    private const string P_HEROSKILL_USABLE = "HEROSKILL_USABLE";
    private const string P_HEROSUIT = "HEROSUIT";
    private const string P_HAVEBOSS = "HAVEBOSSID";
    private const string P_MUSIC = "MUSIC";
    private const string P_SOUND = "SOUND";
    private const string P_GOTOSCENENAME = "gotoSceneName";
    private const string P_USINGHEOR = "usingHero";

    private const string P_FREELABA = "FreeLaba";
    private const string P_FREELABA1ST = "FreeLaba1st";

    private const string P_KEY1 = "Key1Num";
    private const string P_KEY2 = "Key2Num";
    private const string P_CHEST = "Chest";

    private const string P_STAGELOCKINFO = "StageLockInfo";

    private const string P_1STCOMBO = "1STCOMBO";

    private const string P_dailyMissionIDs = "dailyMissionIDs";
    private const string P_dailyMissionNums = "dailyMissionNums";
    private const string P_dailyMissionCurrIdx = "dailyMissionCurrIdx";

    private const string P_DROPCOINS = "DROPCOINS";
    private const string P_DROPCOINS_FORLABA = "DROPCOINSFORLABA";

    private const string P_monsterSpawnedData = "monsterSpawnedData";

    private const string P_Gift4FirstNoCoin = "firstZeroCoinGift";
    private const string P_ADCANCEl = "ADCancel";

    private const string P_PINGLUNFINISHED = "PinglunFinished";
    private const string P_PINGLUNREFUSED = "PinglunRefused";
    private const string P_PINGLUNDAILYFINISHED = "PinglunDailyFinished";

    private const string P_DAILYADREWARDNUM_SHOP = "DailyADRewardNum_shop";
    private const string P_DAILYADREWARDNUM_SKILL = "DailyADRewardNum_skill";
    private const string P_DAILYADREWARDSKILLTimer = "DailyADRewrdSkillTimer";

    private const string P_DAILYBUYKEYCOUNT_KEY = "DailyBuyKeyCount_key";
    private const string P_DAILYBUYKEYCOUNT_KEYGIFT = "DailyBuyKeyCount_keyGift";
    private const string P_DAILYBUYKEYCOUNT_SHOPKEY = "DailyBuyKeyCount_shopKey";

    private const string P_DAILYSECONDTURNPLATE_ITEM = "DailySecondTurnplate_item";
    private const string P_DAILYSECONDTURNPLATE_GEM = "DailySecondTurnplate_gem";

    private const string P_LIBAO1GET = "Libao1Get";

    private const string P_SIGNDAYS = "signedDays";
    private const string P_TODAYSIGNED = "todaySigned";
    private const string P_TOTALSIGNEDREWARD = "totalSignedReward";

    private const string P_JACKPOTPOINT3RD = "JackpotPoint_3rd";
    private const string P_SID = "sid";
    private const string P_UID = "uid";
    private const string P_ACCOUNTNAME = "accountName";
    private const string P_ACCOUNTPSW = "accountPsw";

    private const string P_CHONGZHICARD = "chongzhiCard";
    private const string P_SHOPPINGCARD = "shoppingCard";
    private const string P_CHONGZHICARDCODES = "chongzhiCardCodes";
    private const string P_SHOPPINGCARDCODES = "shoppingCardCodes";

    private const string P_SLOTPLAYEDCOUNT = "slotPlayedCount";
    private const string P_SLOTPLAYEDCOUNT_ACTIVITY = "slotPlayedCount_activity";
    private const string P_SLOTTOTALCOST = "slotTotalCost";

    private const string P_GemData0 = "gemData0";
    private const string P_GemData1 = "gemData1";
    private const string P_SuitData = "suitData";
    private const string P_DAILYFIRSTCHARGE = "dailyfirstCharge";
    private const string P_Foundation = "foundation";

    /// <summary>
    /// Seven-character flags with '1' per collected gem; AddGem0/AddGem1 set a position and
    /// ClearGem0/ClearGem1 reset all seven to '0'.
    /// </summary>
    public string gemData0 = "0000000";
    public string gemData1 = "0000000";
    public string suitData = string.Empty;
    public string accountName = string.Empty;
    public string accountPsw = string.Empty;

    public string foundation = "0000000000";

    public HeroType curChooseHero = HeroType.Apple;

    public int LastSceneIndex = -1;

    /// <summary>
    /// All loading happens here, so creating a DataManager reads storage and also writes today's
    /// day into the date key through setNewDay.
    /// </summary>
    public DataManager()
    {

        init();

    }

    /// <summary>
    /// Static default for a fresh save; it takes effect only if it is changed before the
    /// constructor reads P_COIN.
    /// </summary>
    public static int initCoins=200;
    /// <summary>
    /// Static, so every DataManager shares it; it is set by setNewDay during construction and read
    /// by init and CheckIsNewday.
    /// </summary>
    public static bool bNewDay = true;

    private gameManager _gm=null;
    private OtherSettingBaseData _otsbd=null;

    public int[] stageLockInfos;

    public int coinRecoverNum=0;
    public int coinRecoverTimer=0;
    public int coinRecoverLimit=0;
    /// <summary>
    /// Seconds between suit rewards per suit hero, computed from the base timer minus a capped suit
    /// bonus in SetGameManager and UpdateHECHENGSuitData.
    /// </summary>
    public int[] HeroSuitRewardTimer;

    /// <summary>
    /// ObscuredInt values are stored masked in memory; the code converts them with (int) casts for
    /// arithmetic and assigns plain ints back through implicit conversion.
    /// </summary>
    public ObscuredInt key1;
    public ObscuredInt key2;
    public ObscuredInt[] chest;

    public ObscuredInt coins;
    public ObscuredInt gems;

    public int[] exp;
    public int[] nextExp;
    public int[] comboCoin;
    public int[] level;
    public int[] heroSkill;
    public int[] Hero0Suit;
    public int[] Hero1Suit;
    public ObscuredInt[] poolCoins;
    /// <summary>
    /// Coins collected but not yet moved into the hero's pool; updateCalcPoolCoins keeps only the
    /// remainder below one pool step here.
    /// </summary>
    public int calcPoolCoins;

    public ObscuredInt skill1Num;
    public ObscuredInt skill2Num;

    public string lastDate;
    public bool is1stCombo = false;

    /// <summary>
    /// Loaded from P_COINDATE as DateTime ticks; SaveAllData stores the current ticks, so this
    /// holds the time of the last full save.
    /// </summary>
    public long lastCoinTick=0;

    public int dailyGetCoins;
    public int dailyLevelUp;
    public int dailyLabaNum;
    public int dailyGetGems ;
    public int dailyGetEggs ;
    public int dailyKillMonsterNum ;
    public int dailyGetBaoXiangNum ;
    public int dailyOpenBaoXiangNum ;
    public int dailyGetComboNum;

    public int[] allLabaNum;
    public int dropCoins = 0;
    public int dropCoinsForLaba = 0;

    public int music;
    public int sound;

    public int[] ownSkill;

    public int[] currentBossId ;

    public string gotoSceneName = null;

    public delegate void EventUpdate();

    private event EventUpdate updateMissionData = null;

    public string monsterSpawnedData = null;

    public string dailyMissionIDs = null;
    public string dailyMissionNeedNum = null;
    public int dailyMissionCurrIdx = 0;

    public int ADCanceled = 0;

    public int pinglunFinished = 0;
    public int pinglunRefused = 0;
    public int dailyPinglunFinished = 0;

    public int dailyADRewardNum_shop = 0;
    public int[] dailyADRewardNum_skill = null;

    public int Libao1Get = 0;

    public int signedConuter = 0; //累计签到次数
    public int dailySigned = 0;//今天是否已签到
    public int totalSignedReward = 0;//累计签到奖品(0,1,2)

    public int jackpotPoint_3rd = 0; //第三关大奖累计概率值

    public int[] chongzhiCard = null;
    public int[] shoppingCard = null;
    public string[] chongzhiCardCodes = null;
    public string[] shoppingCardCodes = null;

    public long sid = 0;//设备id
    public long uid = 0;//玩家账号id

    public int slotPlayedCount = 0; //完成的单机游戏轮数，用于测试游戏运行时间
    public int slotPlayedCount_activity = 0; //完成的单机游戏轮数，用于测试游戏运行时间
    public int slotTotalCost = 0; //测试游戏累计消耗的金币/钻石

    public ObscuredInt freeLaba;
    public ObscuredInt is1stFreeLaba;

    /// <summary>
    /// Does nothing when gm is null, leaving _gm and all derived tuning fields unset. The level,
    /// suit and skill arrays must already be loaded, which the constructor guarantees.
    /// </summary>
    public void SetGameManager(gameManager gm)
    {
        if (gm == null)
            return;

        _gm = gm;

        for (int i = 0; i < heroNum; ++i)
        {
            // nextExp caches the score needed for the next level; level 4 looks up GetScore(5).
            nextExp[i] = _gm._bdm._levelBaseData.GetScore(level[i]+1);
        }

        _otsbd = _gm._bdm._otherBaseData;
        HeroSkillValueMax = new int[]{ _otsbd.Hero0SkillValueMax, _otsbd.Hero1SkillValueMax };
        HeroSkillTimer = new float[] { _otsbd.Hero0SkillTimer,_otsbd.Hero1SkillTimer };
        OnionSkillTunableTimer = _otsbd.OnionSkillTunableTimer;

        Hero0SuitReward = new int[] { _otsbd.Hero0SuitRewardMin,_otsbd.Hero0SuitRewardMax };
        Hero1SuitReward = new int[] { _otsbd.Hero1SuitRewardMin, _otsbd.Hero1SuitRewardMax };

        Hero0SuitBaseTimer = _otsbd.Hero0SuitBaseTimer;
        Hero1SuitBaseTimer = _otsbd.Hero1SuitBaseTimer;
        Hero0SuitTimerUnit = _otsbd.Hero0SuitTimerUnit;
        Hero1SuitTimerUnit = _otsbd.Hero1SuitTimerUnit;
        Hero0SuitMaxTimerOffset = _otsbd.Hero0SuitMaxTimerOffset;
        Hero1SuitMaxTimerOffset = _otsbd.Hero1SuitMaxTimerOffset;

        coinRecoverNum = _gm._bdm._otherBaseData.coinRecoverNum;

        // Each Hero1Suit[0] level takes 2 seconds off coin recovery, capped at 20: level 7 gives
        // 14, level 12 would give 24 and is cut to 20.
        int hero1CoinOffset = 2 * Hero1Suit[0] >= 20 ? 20 : 2 * Hero1Suit[0];
        coinRecoverTimer = _gm._bdm._otherBaseData.coinRecoverTime - hero1CoinOffset;

        // Each Hero0Suit[0] level raises the coin recovery limit by 10, capped at MaxLimitOffset:
        // level 4 adds 40, level 12 would add 120 and is cut to 110.
        int hero0CoinOffset = 10 * Hero0Suit[0] >= MaxLimitOffset ? MaxLimitOffset : 10*Hero0Suit[0];
        coinRecoverLimit = _gm._bdm._otherBaseData.coinRecoverLimit + hero0CoinOffset;

        // Suit slot 1 shortens the reward timer by level times unit, capped at the max offset;
        // with unit 5, max 30 and level 4 the offset is 20, so a 120-second base becomes 100.
        int offsetTimer = Hero0Suit[1] * Hero0SuitTimerUnit >= Hero0SuitMaxTimerOffset ? Hero0SuitMaxTimerOffset : Hero0Suit[1] * Hero0SuitTimerUnit;
        HeroSuitRewardTimer[0] = Hero0SuitBaseTimer - offsetTimer;
        offsetTimer = Hero1Suit[1] * Hero1SuitTimerUnit >= Hero1SuitMaxTimerOffset ? Hero1SuitMaxTimerOffset : Hero1Suit[1] * Hero1SuitTimerUnit;
        HeroSuitRewardTimer[1] = Hero1SuitBaseTimer - offsetTimer;
    }
    /// <summary>
    /// Loads every stored value into the fields, using the constant defaults for keys that do not
    /// exist. The per-hero, suit, chest and card arrays are allocated here before the loops fill
    /// them.
    /// </summary>
    private void init()
    {
        // The spawn string, mission strings and scalar values are read before the arrays are
        // allocated, since none of those getters touches an array.
        monsterSpawnedData= GetMonsterSpawnedData();

        dailyMissionIDs = GetDailyMissionIDs();
        dailyMissionNeedNum = GetDailyMissionNums();
        dailyMissionCurrIdx = GetDailyMissionCurrIdx();

        freeLaba = (ObscuredInt)getFreeLabaNum();
        is1stFreeLaba = (ObscuredInt)get1stFreeLaba();

        key1 = (ObscuredInt)getKey1Num();
        key2 = (ObscuredInt)getKey2Num();

        music = getMusic();
        sound = getSound();

        // Allocation must come before the loops below; the card getters even use the new arrays'
        // zero entries as their defaults.
        poolCoins = new ObscuredInt[heroNum];
        currentBossId = new int[heroNum];
        comboCoin = new int[heroNum];
        level = new int[heroNum];
        exp = new int[heroNum];
        heroSkill = new int[heroNum];
        ownSkill = new int[heroNum];
        nextExp = new int[heroNum];
        allLabaNum = new int[heroNum];

        Hero0Suit = new int[heroSuitNum];
        Hero1Suit = new int[heroSuitNum];
        HeroSuitRewardTimer = new int[heroSuitNum];

        chest = new ObscuredInt[ChestNums];
        stageLockInfos = new int[StageNums];
        dailyADRewardNum_skill = new int[heroNum];

        // Reads through ObscuredPrefs, so a coin value written with plain PlayerPrefs under the
        // same key is not what is returned.
        coins = (ObscuredInt)getCurrentCoinsNum();
        gems = (ObscuredInt)getCurrentGemsNum();

        skill1Num = (ObscuredInt)getSkill1Num();

        skill2Num = (ObscuredInt)getSkill2Num();

        // getUsingHero defaults to curChooseHero's field initializer value, Apple, when nothing is
        // stored.
        curChooseHero = (HeroType)getUsingHero();

        gotoSceneName = initGotoSceneName;
        calcPoolCoins = getCalcPoolCoins();

        for (int i = 0; i < heroNum; i++)
        {
            poolCoins[i] = (ObscuredInt)getPoolCoins(i);
            heroSkill[i] = getHeroSkill(i);
            exp[i] = getExp(i);
            level[i] = getPlayerLevel(i);
            comboCoin[i] = getComboNum(i);

            ownSkill[i] = getOwnHeroSkill(i);

            currentBossId[i] = getIsHaveBossInStage(i);

            allLabaNum[i] = getAllLabaNum(i);

            // Keys are built by appending the hero index to the name, e.g.
            // "DailyADRewardNum_skill2" for hero 2; every per-hero key in this class follows the
            // same pattern.
            dailyADRewardNum_skill[i] = PlayerPrefs.GetInt(P_DAILYADREWARDNUM_SKILL + i, 0);
        }

        for (int i = 0; i < heroSuitNum; i++)
        {
            Hero0Suit[i] = getHero0Suit(i);
            Hero1Suit[i] = getHero1Suit(i);            
        }
        for (int i = 0; i < ChestNums; ++i)
        {
            chest[i] = (ObscuredInt)getChestNum(i);
        }

        for (int i = 0; i < StageNums; ++i)
        {
            stageLockInfos[i] = getStageLockInfo(i);
        }

        // The stored flag is inverted: stored 0 (also the default) means the first combo is still
        // pending, so is1stCombo becomes true.
        is1stCombo = get1stCombo() == 0;

        // The default is the current tick count, so a first run behaves as if coins were last
        // saved just now.
        lastCoinTick = long.Parse(getCoinTick());

        dailyGetCoins = getTodayCoinNum();
        dailyLevelUp = getTodayUpLevel();
        dailyLabaNum = getTodayLabaNum();
        dailyGetEggs = getTodayEggsNum();
        dailyGetGems = getTodayGemsNum();
        dailyKillMonsterNum = getTodayKillMonsterNum();
        dailyGetBaoXiangNum = getTodayGetBaoXiangNum();
        dailyOpenBaoXiangNum = getTodayOpenBaoXiangNum();
        dailyGetComboNum = getTodayGetCombomNum();

        dropCoinsForLaba = getDropCoinsForLaba();
        dropCoins = getDropCoins();

        for (int i = 0; i < gift4FstNoCoin.Length; i++)
            gift4FstNoCoin[i] = GetGift4FirstNoCoin(i);

        ADCanceled = GetADCancel();

        pinglunFinished = PlayerPrefs.GetInt(P_PINGLUNFINISHED, 0);
        pinglunRefused = PlayerPrefs.GetInt(P_PINGLUNREFUSED, 0);
        dailyPinglunFinished = PlayerPrefs.GetInt(P_PINGLUNDAILYFINISHED, 0);

        dailyADRewardNum_shop = PlayerPrefs.GetInt(P_DAILYADREWARDNUM_SHOP, 0);

        // With no stored value the AD skill timer starts at the current local time written by
        // DateTime.ToString.
        dailyADRewrdSkillTimer = PlayerPrefs.GetString(P_DAILYADREWARDSKILLTimer, System.DateTime.Now.ToString());

        // Missing counters default to the full daily allowance of 20.
        dailyBuyKeyCnt_key = PlayerPrefs.GetInt(P_DAILYBUYKEYCOUNT_KEY, maxDailyBuyKeyCnt);
        dailyBuyKeyCnt_keyGift = PlayerPrefs.GetInt(P_DAILYBUYKEYCOUNT_KEYGIFT, maxDailyBuyKeyCnt);
        dailyBuyKeyCnt_shopKey = PlayerPrefs.GetInt(P_DAILYBUYKEYCOUNT_SHOPKEY, maxDailyBuyKeyCnt);

        dailySecondTurnplate_item = PlayerPrefs.GetInt(P_DAILYSECONDTURNPLATE_ITEM, 20);
        dailySecondTurnplate_gem = PlayerPrefs.GetInt(P_DAILYSECONDTURNPLATE_GEM, 20);

        Libao1Get = PlayerPrefs.GetInt(P_LIBAO1GET, 0);

        signedConuter = PlayerPrefs.GetInt(P_SIGNDAYS, 0);
        dailySigned = PlayerPrefs.GetInt(P_TODAYSIGNED, 0);
        totalSignedReward = PlayerPrefs.GetInt(P_TOTALSIGNEDREWARD, 0);

        jackpotPoint_3rd = PlayerPrefs.GetInt(P_JACKPOTPOINT3RD, 0);

        string sidstr = PlayerPrefs.GetString(P_SID, string.Empty);
        // An empty stored string means no id yet and maps to 0; any other text must parse as a
        // long.
        sid = sidstr == string.Empty ? 0L : long.Parse(sidstr);

        string uidstr = PlayerPrefs.GetString(P_UID, string.Empty);
        uid = uidstr == string.Empty ? 0L : long.Parse(uidstr);

        accountName =  PlayerPrefs.GetString(P_ACCOUNTNAME,string.Empty);
        // Prefers the obscured password and falls back to a plain PlayerPrefs value under the same
        // key; SaveAccountPsw later removes the plain key and writes the obscured one.
        accountPsw = ObscuredPrefs.GetString(P_ACCOUNTPSW, PlayerPrefs.GetString(P_ACCOUNTPSW, string.Empty));

        int firstDailyCharge = PlayerPrefs.GetInt(P_DAILYFIRSTCHARGE, 0);
        // Stored 0 means today's first charge is still available.
        isFirstDailyCharge = firstDailyCharge == 0?true:false;

        foundation = PlayerPrefs.GetString(P_Foundation, foundation);

        // The card getters below read these arrays for their default, so they must exist before
        // the loops, which makes every missing card count 0 and every missing code null.
        chongzhiCard = new int[DataManager.chongzhiCardNum];
        shoppingCard = new int[DataManager.shoppingCardNum];

        chongzhiCardCodes = new string[DataManager.chongzhiCardNum];
        shoppingCardCodes = new string[DataManager.shoppingCardNum];

        for (int i = 0; i < DataManager.chongzhiCardNum; ++i)
        {
            chongzhiCard[i] = getChongZhiCard(i);
            chongzhiCardCodes[i] = getChongZhiCardCodes(i);
        }

        for (int i = 0; i < DataManager.shoppingCardNum; ++i)
        {
            shoppingCard[i] = getShoppingCard(i);
            shoppingCardCodes[i] = getShoppingCardCodes(i);
        }

        // setNewDay runs only after all loading so its result can override the loaded daily
        // sign-in and first-charge flags below.
        setNewDay();

        // Only these two flags reset here; the other daily counters stay as loaded until
        // CheckIsNewday is called.
        if (bNewDay)
        {
            dailySigned = 0;
            isFirstDailyCharge = true;
        }

        slotPlayedCount = getSlotPlayedCount();
        slotPlayedCount_activity = getSlotPlayedCount_activity();
        slotTotalCost = getSlotTotalCost();

        gemData0 = GetGemData0();
        gemData1 = GetGemData1();
        suitData = GetSuitData();
    }

    /// <summary>
    /// Relies on bNewDay as computed during construction; on a new day it clears the mission
    /// counters in memory and storage, then the other daily limits in memory only, and reports
    /// true.
    /// </summary>
    public bool CheckIsNewday()
    {
        if (bNewDay)
        {
            ClearDailyData_mission();
            ClearDailyData();
            return true;
        }
        return false;
    }

    private int getMusic()
    {
        return PlayerPrefs.GetInt(P_MUSIC, 1);
    }

    private int getSound()
    {
        return PlayerPrefs.GetInt(P_SOUND, 1);
    }

    #region 服装设置
  
    /// <summary>
    /// The key joins P_HEROSUIT, the hash code of HeroType.Apple and the suit index as text;
    /// SaveAllData writes under the same key.
    /// </summary>
    public int getHero0Suit(int suitindex)
    {
        return PlayerPrefs.GetInt(P_HEROSUIT+ HeroType.Apple.GetHashCode()+suitindex, initHeroSuit);
    }

    public int getHero1Suit(int suitindex)
    {
        return PlayerPrefs.GetInt(P_HEROSUIT + HeroType.ChildFood.GetHashCode() + suitindex, initHeroSuit);
    }

    public void setOwnSkill(int hero, int own)
    {
        ownSkill[hero] = own;
    }

    /// <summary>
    /// Adds offsetValue to one suit slot of hero 0 or, for any other hero value, hero 1. Slot 1
    /// recomputes that hero's reward timer with the same cap as SetGameManager. Needs _gm set.
    /// </summary>
    public void UpdateHECHENGSuitData(int hero, int offsetValue, int index)
    {
        int currentTimer=0;
        if (hero == 0)
        {
            Hero0Suit[index] += offsetValue;

            if (index == 1)
            {                
                currentTimer = Hero0Suit[1] * Hero0SuitTimerUnit >= Hero0SuitMaxTimerOffset ? Hero0SuitMaxTimerOffset : Hero0Suit[1] * Hero0SuitTimerUnit;
                HeroSuitRewardTimer[0] = Hero0SuitBaseTimer - currentTimer;                
            }
            // For hero 0 the recovery limit is recomputed on every call, whichever slot changed:
            // e.g. Hero0Suit[0] of 3 gives 30, and 15 would give 150, cut to 110.
            int limitOffset = 10 * Hero0Suit[0];
            if (limitOffset > MaxLimitOffset)
            {
                limitOffset = MaxLimitOffset;
            }

            // The hero 1 branch below only recomputes the reward timer; coinRecoverTimer keeps the
            // value set in SetGameManager.
            coinRecoverLimit = _gm._bdm._otherBaseData.coinRecoverLimit + limitOffset;
        }
        else
        {
            Hero1Suit[index] += offsetValue;

            if (index == 1)
            {
                currentTimer = Hero1Suit[1] * Hero1SuitTimerUnit >= Hero1SuitMaxTimerOffset ? Hero1SuitMaxTimerOffset : Hero1Suit[1] * Hero1SuitTimerUnit;
                HeroSuitRewardTimer[1] = Hero1SuitBaseTimer - currentTimer;
            }
        }
    }    

    #endregion

    public void updateFreeLabaNum(int num)
    {
        // Cast to int, add, then store back as a new ObscuredInt; a negative num lowers the count
        // with no floor. The key and skill updaters below work the same way.
        freeLaba = (int)freeLaba + num;
    }

    #region 道具钥匙

    public int getKey1Num()
    {
        return ObscuredPrefs.GetInt(P_KEY1, initKey1Num);
    }

    public void updateKey1Num(int num)
    {
        key1 = (int)key1 + num;
    }

    public int getKey2Num()
    {
        return ObscuredPrefs.GetInt(P_KEY2, initKey2Num);
    }

    public void updateKey2Num(int num)
    {
        key2 = (int)key2 + num;
    }    

    #endregion

    #region 宝箱

    public int getChestNum(int index)
    {
        return ObscuredPrefs.GetInt(P_CHEST + index, 0);
    }

    public void updateChestNum(EItemSpVaule index,int num)
    {
        // The enum value minus BAOXIANG gives the chest slot, so only the four values from
        // BAOXIANG onward map into the chest array.
        chest[index - EItemSpVaule.BAOXIANG] += num;
    }

    public int chestNum(EItemSpVaule index)
    {
        return chest[index - EItemSpVaule.BAOXIANG];
    }

    /// <summary>
    /// Sums every chest slot through the ObscuredInt-to-int conversion.
    /// </summary>
    public int chestTotalNum()
    {
        int num = 0;
        for (int i = 0; i < chest.Length; ++i)
        {
            num += chest[i];
        }
        return num;
    }

    #endregion

    #region 金币&钻石

    public int getCurrentCoinsNum()
    {
        return ObscuredPrefs.GetInt(P_COIN, initCoins);
    }

    public int getCurrentGemsNum()
    {
        return ObscuredPrefs.GetInt(P_GEM, initGems);
    }

    public int getPoolCoins(int hero)
    {
        return ObscuredPrefs.GetInt(P_POOLCOIN + hero, initPoolCoins[hero]);
    }

    private int getCalcPoolCoins()
    {
        return PlayerPrefs.GetInt(P_CALCPOOLCOIN, initCalcPollCoins);
    }


    /// <summary>
    /// Adds num to the pending counter, then moves whole steps into the current hero's pool. With
    /// CoinRate 5 the step is 50: a total of 130 gives count 2 and surplus 30, so 10 coins enter
    /// the pool and 30 stay pending.
    /// </summary>
    public void updateCalcPoolCoins(int num)
    {
        calcPoolCoins += num;
        // A coin rate of 0 for the current hero would make both the modulo and the division throw.
        int surplus = calcPoolCoins % (PoolOffset * _gm._bdm._otherBaseData.CoinRate[_gm._hero]);
        int count = calcPoolCoins / (PoolOffset * _gm._bdm._otherBaseData.CoinRate[_gm._hero]);
        if (count > 0)
        {
            int coinPools = count * _gm._bdm._otherBaseData.CoinRate[_gm._hero];
            updatePoolCoins(coinPools, _gm._hero);
            calcPoolCoins = surplus;
        }
    }

    private int getSkill1Num()
    {
        return ObscuredPrefs.GetInt(P_SKILL1, initSkill1);
    }

    private int getSkill2Num()
    {
        return ObscuredPrefs.GetInt(P_SKILL2, initSkill2);
    }

    public void updateSkill1Num(int num)
    {
        skill1Num = (int)skill1Num + num;
    }

    public void updateSkill2Num(int num)
    {
        skill2Num = (int)skill2Num + num;

    }    

    //获取的金币总数修改
    public void UpdateCoinNum(int num)
    {
        // A negative change counts as one drop per call, not per coin, and only while a
        // gameManager instance exists.
        if (num < 0 && gameManager.Instance != null)
        {
            dropCoins++;
            dropCoinsForLaba++;
        }

        coins = (int)coins + num;
        // The balance is floored at zero, so spending more than is held leaves 0 rather than a
        // negative value.
        if ((int)coins < 0)
            coins = (ObscuredInt)0;

        // The stage-threshold checks apply only while playing the Apple hero; other heroes just
        // update the balance.
        if (gameManager.Instance != null && gameManager.Instance._hero == (int)HeroType.Apple)
        {
            if ((int)coins >= coinLimitToStage[1])
            {
                if (!TeachManager.Instance.IsViewTeachFinished(TeachType_View.SwitchScene))
                {
                    TeachManager.Instance.ShowTeachView(TeachType_View.SwitchScene);
                }
                else
                {
                    logicManager.Instance.CheckActionWhenManyCoin();
                }
            }
            else
            {
                // Below the threshold the stage button is refreshed only if it is currently shown.
                if (UIManagerForMainScene.Instance.transStageBtn.gameObject.activeSelf)
                    UIManagerForMainScene.Instance.UpdateTransStageButton();
            }
        }
    }

    /// <summary>
    /// Only positive amounts count toward the daily coin mission; zero or negative amounts are
    /// ignored and trigger no mission check. The gem, egg, monster, chest, open-chest and combo
    /// updaters below follow the same rule.
    /// </summary>
    public void updateDailyCoinNum(int num)
    {
        if (num > 0)
        {
            dailyGetCoins += num;
            UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.COIN);
        }
    }

    public void updateDailyGemNum(int num)
    {
        if (num > 0)
        {
            dailyGetGems += num;
            UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.GEM);
        }
    }

    public void updateDailyEggNum(int num)
    {
        if (num > 0)
        {
            dailyGetEggs += num;
            UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.EGG);
        }
    }

    public void updateDailyKillMonsterNum(int num)
    {
        if (num > 0)
        {
            dailyKillMonsterNum += num;
            UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.MONSTER);
        }
    }

    public void updateDailyGetBaoXiangNum(int num)
    {
        if (num > 0)
        {
            dailyGetBaoXiangNum += num;
            UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.BAOXIANG);
        }
    }

    public void updateDailyOpenBaoXiangNum(int num)
    {
        if (num > 0)
        {
            dailyOpenBaoXiangNum += num;
            UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.OPEN_BAOXIANG);
        }
    }

    public void updateDailyGetComboNum(int num)
    {
        if (num > 0)
        {
            dailyGetComboNum += num;
            UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.COMBO);
        }
    }
    // 体验增加经验
    public void UpdateEXP(int num,int hero)
    {
        // Experience always accumulates, but level recalculation stops once the stored level
        // reaches 99.
        exp[hero] += num;

        if (level[hero] < 99)
            UpdatePlayerLevel(hero);
    }
    /// <summary>
    /// Adds num to the hero's pool and refreshes the bonus display; callers include
    /// updateCalcPoolCoins.
    /// </summary>
    public void updatePoolCoins(int num,int hero)
    {
        poolCoins[hero] = (int)poolCoins[hero] + num;

        UIManagerForMainScene.Instance.updateBonusShow();
    }    

    public void UpdateComboNum(int num, int hero)
    {
        comboCoin[hero] = num;
    }

    //英雄技能
    public bool UpdateHeroSkillValue(int num, int hero)
    {
        // Adds num, clamps at the hero's maximum and returns true whenever the value is at or past
        // the maximum, including on repeated calls once full.
        heroSkill[hero] += num;

        if (heroSkill[hero] >= HeroSkillValueMax[hero])
        {
            heroSkill[hero] = HeroSkillValueMax[hero];
            return true;
        }
        return false;
    }

    //钻石
    public void UpdateGemsNum(int num)
    {
        // No floor is applied, unlike UpdateCoinNum, so a negative result stays negative.
        gems = (int)gems + num;
    }    

    #endregion

    /// <summary>
    /// Omitting bossid stores -1, the no-boss value.
    /// </summary>
    public void UpdateCurrentBossId(int hero, int bossid= initCurrentBossId)
    {
        currentBossId[hero]= bossid;
    }

    /// <summary>
    /// Clears the in-memory flag at once and stores 0 for true, 1 for false; since init reads
    /// stored 0 as pending, a true result makes the next launch treat the first combo as pending
    /// again.
    /// </summary>
    public void Update1stCombo(bool result)
    {
        is1stCombo = false;

        PlayerPrefs.SetInt(P_1STCOMBO, result == true ? 0 : 1);
    }

    public int get1stCombo()
    {
        return PlayerPrefs.GetInt(P_1STCOMBO, init1stCombo);
    }

    #region 等级
    private int getExp(int hero)
    {
        return PlayerPrefs.GetInt(P_EXP + hero, 0);
    }

    private int getPlayerLevel(int hero)
    {
        return PlayerPrefs.GetInt(P_PLAY_LEVEL + hero, initLevel);
    }

    private int getComboNum(int hero)
    {
        return PlayerPrefs.GetInt(P_COMBO_NUMBER + hero, initComboNum);
    }

    /// <summary>
    /// Derives the level from total experience through the level table, grants one reward entry per
    /// level gained, then refreshes the experience bar for the hero currently selected in _gm.
    /// </summary>
    private void UpdatePlayerLevel(int hero)
    {
        int oldLevel = level[hero];
        int newLevel = gameManager.Instance._bdm._levelBaseData.getLevel(exp[hero]);
        // A gain of several levels at once is handled in one pass: from level 3 to 5 the offset is
        // 2.
        int offset = newLevel - oldLevel;

        if(offset > 0)
        {
            level[hero] = newLevel;
            nextExp[hero] = gameManager.Instance._bdm._levelBaseData.GetScore(level[hero] + 1);

            int[][] reward;
            int i = 1;
            for (; i <= offset; i++)
            {
                // Each pass takes the reward of the level it leaves, as a single level-up does.
                reward = gameManager.Instance._bdm._levelBaseData.GetReward(oldLevel + i - 1, hero);

                // With oldLevel 3 and offset 2 the loop reports levels 4 and 5 to the level-up
                // view and analytics; levels past 99 are skipped by the break.
                int theLevel=oldLevel + i;

                if (theLevel > 99)
                    break;

                UIManagerForMainScene.Instance.lvlUp.AddItem(theLevel, reward);

                BuriedPoint.CollectUniqueLevelPlayer(hero, theLevel);

                BuriedPoint.CollectPoint_uniquePlayer(theLevel, hero);
            }
            // These refreshes run once per call, and dailyLevelUp grows by the full offset even if
            // the loop broke at 99.
            gameManager.Instance._monsterManager.UpdateRefreshUnit();
            dailyLevelUp += offset;
            UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.LEVEL);
            UIManagerForMainScene.Instance.updateLevelNumShow();

            UIManagerForMainScene.Instance.foundationCtl.updateFoundationMsg();
        }

        // oldScore is the score that starts the current level, taken as 0 at level 1.
        int oldScore = 0;

        if (level[_gm._hero] > 1)
        {
            oldScore = _gm._bdm._levelBaseData.GetScore(level[_gm._hero]);
        }

        // Raises exp to at least the start of the current level so the bar never shows a negative
        // fill.
        if (exp[_gm._hero] < oldScore) { exp[_gm._hero] = oldScore; }

        // Bar fill is progress inside the level: if level 5 starts at 1000, level 6 at 1500 and
        // exp is 1200, the bar gets 200 of 500.
        int reachScore = exp[_gm._hero] - oldScore;
        int totalScore = _gm._bdm._levelBaseData.GetScore(level[_gm._hero] + 1) - oldScore;

        _gm._expBunnerManager.UpdateExp(reachScore, totalScore);
    }
    #endregion

    #region 每日es数据
    /// <summary>
    /// Counts every call as one slot-machine play toward the daily mission.
    /// </summary>
    public void UpdateTodayLaBaNum()
    {
        dailyLabaNum++;
        UIManagerForMainScene.Instance.CheckDailyMission(DailyMissionBaseData.DailyMissionType.FRUITMACHINE);
    }

    /// <summary>
    /// Once the shop AD reward count reaches 20 the shop disables the daily AD reward; further
    /// calls keep adding and call it again.
    /// </summary>
    public void UpdataDailyADRewardNum_shop(int count)
    {
        dailyADRewardNum_shop += count;

        if (dailyADRewardNum_shop >= maxDailyADReward_shop)
        {
            UIManagerForMainScene.Instance.shop.ForbiddenDailyADReward();
        }
    }

    /// <summary>
    /// The skill AD limit of 3 is tracked per hero, but reaching it calls one shared UI removal.
    /// </summary>
    public void UpdataDailyADRewardNum_skill(int hero,int count)
    {
        dailyADRewardNum_skill[hero] += count;

        if (dailyADRewardNum_skill[hero] >= maxDailyADReward_skill)
        {
            UIManagerForMainScene.Instance.RemoveDailyADReward_skill();
        }
    }

    /// <summary>
    /// Zeroes the mission counters both in PlayerPrefs and in memory so a later SaveAllData cannot
    /// write old counts back.
    /// </summary>
    public void ClearDailyData_mission()
    {
        PlayerPrefs.SetInt(P_DAILYLABA, 0);
        PlayerPrefs.SetInt(P_DAILYGETCOINS, 0);
        PlayerPrefs.SetInt(P_DAILYLEVELUP, 0);
        PlayerPrefs.SetInt(P_DAILYEGG, 0);
        PlayerPrefs.SetInt(P_DAILYGEMS, 0);
        PlayerPrefs.SetInt(P_DAILYKILLMONSTERS, 0);
        PlayerPrefs.SetInt(P_DAILYGETBAOXIANGNUM, 0);
        PlayerPrefs.SetInt(P_DAILYOPENBAOXIANGNUM, 0);
        PlayerPrefs.SetInt(P_DAILYCOMBOS, 0);

        dailyGetCoins = 0;
        dailyLevelUp = 0;
        dailyLabaNum = 0;
        dailyGetGems = 0;
        dailyGetEggs = 0;
        dailyKillMonsterNum = 0;
        dailyGetBaoXiangNum = 0;
        dailyOpenBaoXiangNum = 0;
        dailyGetComboNum = 0;
    }

    /// <summary>
    /// Resets only in-memory values; they reach storage on the next SaveAllData. The AD skill timer
    /// restarts at the current time.
    /// </summary>
    public void ClearDailyData()
    {
        dailyPinglunFinished = 0;
        dailyADRewardNum_shop = 0;
        dailyADRewardNum_skill[0] = 0;
        dailyADRewardNum_skill[1] = 0;
        dailyADRewrdSkillTimer = System.DateTime.Now.ToString();

        dailyBuyKeyCnt_key = maxDailyBuyKeyCnt;
        dailyBuyKeyCnt_keyGift = maxDailyBuyKeyCnt;
        dailyBuyKeyCnt_shopKey = maxDailyBuyKeyCnt;
    }

    #endregion
    #region 拉霸次数及获取
    public void UpdateAllLaBaNum(int hero)
    {
        allLabaNum[hero]++;
    }
    #endregion

    #region 鼹鼠游戏掉落数量
    /// <summary>
    /// The default is the field's current value, which is 0 when init calls it.
    /// </summary>
    private int getDropCoins()
    {
        return PlayerPrefs.GetInt(P_DROPCOINS, dropCoins);
    }
    private int getDropCoinsForLaba()
    {
        return PlayerPrefs.GetInt(P_DROPCOINS_FORLABA, dropCoinsForLaba);
    }
    #endregion

    #region 怪物出现数据
    /// <summary>
    /// Missing data returns the 22-zero default, meaning no monster seen yet.
    /// </summary>
    public string GetMonsterSpawnedData()
    {
        return PlayerPrefs.GetString(P_monsterSpawnedData, initMonsterSpawnedData);
    }

    public string GetGemData0()
    {
        return PlayerPrefs.GetString(P_GemData0, gemData0);
    }

    public string GetGemData1()
    {
        return PlayerPrefs.GetString(P_GemData1, gemData1);
    }

    public string GetSuitData()
    {
        return PlayerPrefs.GetString(P_SuitData, suitData);
    }

    public int GetGift4FirstNoCoin(int hero)
    {
        return PlayerPrefs.GetInt(P_Gift4FirstNoCoin+ hero, 0);
    }

    public int GetADCancel()
    {
        return PlayerPrefs.GetInt(P_ADCANCEl, 0);
    }

    public string GetDailyMissionNums()
    {
        return PlayerPrefs.GetString(P_dailyMissionNums, initDailyMissionNum);
    }

    public string GetDailyMissionIDs()
    {
        return PlayerPrefs.GetString(P_dailyMissionIDs, initDailyMissionIDs);
    }

    public int GetDailyMissionCurrIdx()
    {
        return PlayerPrefs.GetInt(P_dailyMissionCurrIdx, initDailyMissionCurrIdx);
    }

    /// <summary>
    /// Monster types up to NOMAL_STAGE_3_LEVEL_10 are indexed from NOMAL_STAGE_1_LEVEL_1; later
    /// types are indexed from DROP_STAGE_1_LEVEL_2 and shifted by IDX_OFFSET, so both groups share
    /// one flag string.
    /// </summary>
    public bool IsMonsterSpawned(MonsterType type)
    {
        int idx;
        if(type<=MonsterType.NOMAL_STAGE_3_LEVEL_10)
        {
            idx = type - MonsterType.NOMAL_STAGE_1_LEVEL_1;
        }
        else
        {
            idx = type - MonsterType.DROP_STAGE_1_LEVEL_2 + (int)MonsterType.IDX_OFFSET;
        }

        // Any character other than '1' counts as not spawned.
        if (monsterSpawnedData[idx] == '1')
            return true;
        return false;
    }

    /// <summary>
    /// Uses the same index rule as IsMonsterSpawned, then shows the monster in the collection
    /// screen.
    /// </summary>
    public void SetMonsterSpawned(MonsterType type)
    {
        int idx;
        if (type <= MonsterType.NOMAL_STAGE_3_LEVEL_10)
        {
            idx = type - MonsterType.NOMAL_STAGE_1_LEVEL_1;
        }
        else
        {
            idx = type - MonsterType.DROP_STAGE_1_LEVEL_2 + (int)MonsterType.IDX_OFFSET;
        }

        StringBuilder sb = new StringBuilder(monsterSpawnedData);
        // StringBuilder.Replace limited to one character at idx only changes it when it is '0'; an
        // already set '1' stays as is, and the string length never changes.
        sb.Replace("0", "1", idx, 1);
        monsterSpawnedData = sb.ToString();

        UIManagerForMainScene.Instance.collectionScreenMgr.SetUImonsterVisiable(type, true);
    }

    /// <summary>
    /// Writes '1' at idx of the gem flags; idx must be inside the string, 0 to 6 for the default
    /// length.
    /// </summary>
    public void AddGem0(int idx)
    {
        char[] arr = gemData0.ToCharArray();
        arr[idx] = '1';
        gemData0 = new string(arr);
        Debug.Log("AddGem0   gemData0=" + gemData0);
    }

    public void AddGem1(int idx)
    {
        char[] arr = gemData1.ToCharArray();
        arr[idx] = '1';
        gemData1 = new string(arr);
    }

    public void ClearGem0()
    {
        gemData0="0000000";
    }
    public void ClearGem1()
    {
        gemData1="0000000";
    }

    #endregion

    /// <summary>
    /// Returns true when curTime falls on a later calendar date than the time stored under the
    /// given key. A missing key is first filled with now and still counts as completed; an existing
    /// stored time is never updated here.
    /// </summary>
    public bool isOneDayCompelet(DateTime curTime ,string playerprefs_name)
    {
        string adTimerPlayerprefsName = playerprefs_name;

        // The stored text must be parseable by Convert.ToDateTime in the current culture.
        if (PlayerPrefs.GetString(adTimerPlayerprefsName, string.Empty) != string.Empty)
        {
            System.DateTime oldTime = System.Convert.ToDateTime(PlayerPrefs.GetString(adTimerPlayerprefsName));
            if (curTime.Date > oldTime.Date)
            {
                return true;
            }
            else if (curTime.Date <= oldTime.Date)
            {
                return false;
            }
        }
        else
        {
            // Stores the current local time so later calls compare against it.
            PlayerPrefs.SetString(adTimerPlayerprefsName, System.DateTime.Now.ToString());
            return true;
        }

        return false;
    }

    #region 新一天
    /// <summary>
    /// Compares the stored day of month with today's and writes today's value straight back, so a
    /// second call on the same day returns false. Example: stored "5" and today the 6th give true.
    /// </summary>
    public bool setNewDay()
    {
        lastDate = getDate();
        // The "d" format applied to an int gives the plain day number, e.g. "6".
        string currentDate = string.Format("{0:d}", DateTime.Now.Day);

        bNewDay = !currentDate.Equals(lastDate);
        lastDate = currentDate;

        PlayerPrefs.SetString(P_DATE, lastDate);

        return bNewDay;
    }

    /// <summary>
    /// The default formats a whole DateTime with "d", the culture's short date, which is not a bare
    /// day number, so a first run compares unequal and counts as a new day.
    /// </summary>
    private string getDate()
    {
        return PlayerPrefs.GetString(P_DATE, string.Format("{0:d}", DateTime.Now.AddDays(-1)));
    }

    /// <summary>
    /// Ticks are kept as a string because PlayerPrefs has no long type; init parses it back with
    /// long.Parse.
    /// </summary>
    private string getCoinTick()
    {
        return PlayerPrefs.GetString(P_COINDATE, DateTime.Now.Ticks.ToString());
    }

    private int getTodayCoinNum()
    {
        return PlayerPrefs.GetInt(P_DAILYGETCOINS, initDailyCoins);
    }

    private int getTodayUpLevel()
    {
        return PlayerPrefs.GetInt(P_DAILYLEVELUP, initLevelUp);
    }


    #endregion


    private int getAllLabaNum(int hero)
    {
        return PlayerPrefs.GetInt(P_ALLLABA + hero, initLaBa);
    }

    private int getTodayLabaNum()
    {
        return PlayerPrefs.GetInt(P_DAILYLABA, initLaBa);
    }

    private int getTodayGemsNum()
    {
        return PlayerPrefs.GetInt(P_DAILYGEMS, initdailyGems);
    }

    private int getTodayEggsNum()
    {
        return PlayerPrefs.GetInt(P_DAILYEGG, initdailyEggs);
    }

    private int getTodayKillMonsterNum()
    {
        return PlayerPrefs.GetInt(P_DAILYKILLMONSTERS, 0);
    }

    private int getTodayGetBaoXiangNum()
    {
        return PlayerPrefs.GetInt(P_DAILYGETBAOXIANGNUM, 0);
    }

    private int getTodayOpenBaoXiangNum()
    {
        return PlayerPrefs.GetInt(P_DAILYOPENBAOXIANGNUM, 0);
    }

    private int getTodayGetCombomNum()
    {
        return PlayerPrefs.GetInt(P_DAILYCOMBOS, 0);
    }

    #region 英雄技能
    /// <summary>
    /// Defaults come from initHeroSkillValue, which is 0 for all three heroes; ClearHeroSkillValue
    /// resets to the same value.
    /// </summary>
    private int getHeroSkill(int hero)
    {
        return PlayerPrefs.GetInt(P_HEROSKILL + hero, initHeroSkillValue[hero]);
    }

    public int getOwnHeroSkill(int hero)
    {
        return PlayerPrefs.GetInt(P_OWNHEROSKILL + hero, initOwnHeroSkill);
    }

    /// <summary>
    /// Same test UpdateHeroSkillValue uses to report a full skill.
    /// </summary>
    public bool isSkillActive(int hero)
    {
        return heroSkill[hero] >= HeroSkillValueMax[hero];
    }

    /// <summary>
    /// Fill ratio from 0 to 1: 30 of a 120 maximum gives 0.25.
    /// </summary>
    public float CalcHeroSkill(int hero)
    {
        return (float)heroSkill[hero] / (float)HeroSkillValueMax[hero];
    }

    public void ClearHeroSkillValue(int hero)
    {
        heroSkill[hero] = initHeroSkillValue[hero];
    }
    #endregion


    public void setGotoSceneName(string scenename)
    {
        PlayerPrefs.SetString(P_GOTOSCENENAME, scenename);
    }

    public string getGotoSceneName()
    {
        return PlayerPrefs.GetString(P_GOTOSCENENAME, initGotoSceneName);
    }

    /// <summary>
    /// The default is the hash code of curChooseHero, the same form SaveAllData stores, so saving
    /// and loading agree.
    /// </summary>
    public int getUsingHero()
    {
        return PlayerPrefs.GetInt(P_USINGHEOR, curChooseHero.GetHashCode());
    }

    public int get1stFreeLaba()
    {
        return ObscuredPrefs.GetInt(P_FREELABA1ST, initFreeLabaNum1st);
    }
    public int getFreeLabaNum()
    {
        return ObscuredPrefs.GetInt(P_FREELABA, initFreeLabaNum);
    }

    /// <summary>
    /// Returns -1 when no boss id was stored for this hero.
    /// </summary>
    public int getIsHaveBossInStage(int hero)
    {
        return PlayerPrefs.GetInt(P_HAVEBOSS + hero, initCurrentBossId);
    }

    public int getStageLockInfo(int stage)
    {
        return PlayerPrefs.GetInt(P_STAGELOCKINFO + stage, initStageLockInfo);
    }


    #region 充值礼包

    /// <summary>
    /// The default is the current array entry, so the arrays must already exist; init allocates
    /// them first, which makes missing counts 0.
    /// </summary>
    public int getChongZhiCard(int idx)
    {
        return ObscuredPrefs.GetInt(P_CHONGZHICARD + idx, chongzhiCard[idx]);
    }

    public int getShoppingCard(int idx)
    {
        return ObscuredPrefs.GetInt(P_SHOPPINGCARD + idx, shoppingCard[idx]);
    }

    public string getChongZhiCardCodes(int idx)
    {
        return PlayerPrefs.GetString(P_CHONGZHICARDCODES + idx, chongzhiCardCodes[idx]);
    }

    public string getShoppingCardCodes(int idx)
    {
        return PlayerPrefs.GetString(P_SHOPPINGCARDCODES + idx, shoppingCardCodes[idx]);
    }     

    #endregion

    #region 单机游戏轮数相关
    /// <summary>
    /// Defaults to the field's current value, 0 at load time; the two getters below work the same
    /// way.
    /// </summary>
    public int getSlotPlayedCount()
    {
        return PlayerPrefs.GetInt(P_SLOTPLAYEDCOUNT, slotPlayedCount);
    }
    public int getSlotPlayedCount_activity()
    {
        return PlayerPrefs.GetInt(P_SLOTPLAYEDCOUNT_ACTIVITY, slotPlayedCount_activity);
    }
    public int getSlotTotalCost()
    {
        return PlayerPrefs.GetInt(P_SLOTTOTALCOST, slotTotalCost);
    }

    #endregion

    #region 存储相关

    /// <summary>
    /// Called by SaveAllData too, so a full save also stores audio settings.
    /// </summary>
    public void SaveMusicData()
    {
        PlayerPrefs.SetInt(P_MUSIC, music);
        PlayerPrefs.SetInt(P_SOUND, sound);
    }

    public void SaveStageLockData()
    {
        for (int i = 0; i < DataManager.StageNums; ++i)
        {
            PlayerPrefs.SetInt((P_STAGELOCKINFO + i), stageLockInfos[i]);
        }
    }

    /// <summary>
    /// Besides sign-in state this also saves coins, gems, both skill counts and both keys, so these
    /// are stored after sign-in without a full save.
    /// </summary>
    public void SaveSignData()
    {
        PlayerPrefs.SetInt(P_SIGNDAYS, signedConuter);
        PlayerPrefs.SetInt(P_TODAYSIGNED, dailySigned);
        PlayerPrefs.SetInt(P_TOTALSIGNEDREWARD, totalSignedReward);

        ObscuredPrefs.SetInt(P_COIN, coins);
        ObscuredPrefs.SetInt(P_GEM, gems);
        ObscuredPrefs.SetInt(P_SKILL1, skill1Num);
        ObscuredPrefs.SetInt(P_SKILL2, skill2Num);

        ObscuredPrefs.SetInt(P_KEY1, key1);
        ObscuredPrefs.SetInt(P_KEY2, key2);
    }


    public void Save1LibaoData()
    {
        PlayerPrefs.SetInt(P_LIBAO1GET, Libao1Get);
    }

    public void SaveUserInfo()
    {
        PlayerPrefs.SetString(P_SID, sid.ToString());
        PlayerPrefs.SetString(P_UID, uid.ToString());
        PlayerPrefs.SetString(P_ACCOUNTNAME, accountName);
        SaveAccountPsw();
    }

    /// <summary>
    /// The plain key is deleted before the obscured write, leaving the password only in
    /// ObscuredPrefs after any save.
    /// </summary>
    private void SaveAccountPsw()
    {
        PlayerPrefs.DeleteKey(P_ACCOUNTPSW);
        ObscuredPrefs.SetString(P_ACCOUNTPSW, accountPsw);
    }

    /// <summary>
    /// Writes every loaded field back under the same keys init reads, with ObscuredPrefs for the
    /// same values that were loaded through it, so a reload restores this state.
    /// </summary>
    public void SaveAllData()
    {
        ObscuredPrefs.SetInt(P_COIN, coins);
        ObscuredPrefs.SetInt(P_GEM, gems);
        ObscuredPrefs.SetInt(P_SKILL1, skill1Num);
        ObscuredPrefs.SetInt(P_SKILL2, skill2Num);

        for (int i = 0; i < DataManager.heroNum; ++i)
        {
            PlayerPrefs.SetInt(P_EXP + i, exp[i]);
            PlayerPrefs.SetInt(P_PLAY_LEVEL + i, level[i]);
            PlayerPrefs.SetInt(P_COMBO_NUMBER + i, comboCoin[i]);
            PlayerPrefs.SetInt(P_HEROSKILL + i, heroSkill[i]);
            PlayerPrefs.SetInt(P_OWNHEROSKILL + i, ownSkill[i]);
            PlayerPrefs.SetInt(P_HAVEBOSS + i, currentBossId[i]);
            ObscuredPrefs.SetInt(P_POOLCOIN + i, poolCoins[i]);
            PlayerPrefs.SetInt(P_ALLLABA + i, allLabaNum[i]);

            PlayerPrefs.SetInt(P_DAILYADREWARDNUM_SKILL + i, dailyADRewardNum_skill[i]);
        }

        // Suit keys are built the same way as in getHero0Suit and getHero1Suit so reloading finds
        // them.
        for (int i = 0; i < DataManager.heroSuitNum; ++i)
        {
            PlayerPrefs.SetInt(P_HEROSUIT + HeroType.Apple.GetHashCode() +i, Hero0Suit[i]);
            PlayerPrefs.SetInt(P_HEROSUIT + HeroType.ChildFood.GetHashCode() + i, Hero1Suit[i]);
        }

        PlayerPrefs.SetInt(P_CALCPOOLCOIN, calcPoolCoins);
        // Stamps the save time as ticks; init reads it back into lastCoinTick.
        PlayerPrefs.SetString(P_COINDATE, DateTime.Now.Ticks.ToString());

        PlayerPrefs.SetInt(P_DAILYLABA, dailyLabaNum);
        PlayerPrefs.SetInt(P_DAILYGETCOINS, dailyGetCoins);
        PlayerPrefs.SetInt(P_DAILYLEVELUP, dailyLevelUp);
        PlayerPrefs.SetInt(P_DAILYGEMS, dailyGetGems);
        PlayerPrefs.SetInt(P_DAILYEGG, dailyGetEggs);

        PlayerPrefs.SetInt(P_DAILYKILLMONSTERS, dailyKillMonsterNum);
        PlayerPrefs.SetInt(P_DAILYGETBAOXIANGNUM, dailyGetBaoXiangNum);
        PlayerPrefs.SetInt(P_DAILYOPENBAOXIANGNUM, dailyOpenBaoXiangNum);
        PlayerPrefs.SetInt(P_DAILYCOMBOS, dailyGetComboNum);


        PlayerPrefs.SetInt(P_DROPCOINS, dropCoins);
        PlayerPrefs.SetInt(P_DROPCOINS_FORLABA, dropCoinsForLaba);

        ObscuredPrefs.SetInt(P_FREELABA, freeLaba);
        ObscuredPrefs.SetInt(P_FREELABA1ST, is1stFreeLaba);

        ObscuredPrefs.SetInt(P_KEY1, key1);
        ObscuredPrefs.SetInt(P_KEY2, key2);

        for (int i = 0; i < DataManager.ChestNums; ++i)
        {
            ObscuredPrefs.SetInt(P_CHEST + i, chest[i]);
        }

        SaveMusicData();
        SaveStageLockData();
        // SaveSignData repeats the currency and key writes done above; the values are the same, so
        // order does not matter.
        SaveSignData();

        PlayerPrefs.SetString(P_monsterSpawnedData, monsterSpawnedData);
        PlayerPrefs.SetString(P_GemData0, gemData0);
        PlayerPrefs.SetString(P_GemData1, gemData1);
        PlayerPrefs.SetString(P_SuitData, suitData);

        PlayerPrefs.SetString(P_dailyMissionIDs, dailyMissionIDs);
        PlayerPrefs.SetString(P_dailyMissionNums,dailyMissionNeedNum);
        PlayerPrefs.SetInt(P_dailyMissionCurrIdx, dailyMissionCurrIdx);

        for (int i = 0; i < gift4FstNoCoin.Length; ++i)
            PlayerPrefs.SetInt(P_Gift4FirstNoCoin + i, gift4FstNoCoin[i]);

        PlayerPrefs.SetInt(P_USINGHEOR, curChooseHero.GetHashCode());
        PlayerPrefs.SetInt(P_ADCANCEl, ADCanceled);

        PlayerPrefs.SetInt(P_PINGLUNFINISHED, pinglunFinished);
        PlayerPrefs.SetInt(P_PINGLUNREFUSED, pinglunRefused);
        PlayerPrefs.SetInt(P_PINGLUNDAILYFINISHED, dailyPinglunFinished);

        PlayerPrefs.SetInt(P_DAILYADREWARDNUM_SHOP, dailyADRewardNum_shop);

        PlayerPrefs.SetString(P_DAILYADREWARDSKILLTimer, dailyADRewrdSkillTimer);

        PlayerPrefs.SetInt(P_LIBAO1GET, Libao1Get);

        PlayerPrefs.SetInt(P_JACKPOTPOINT3RD, jackpotPoint_3rd);

        PlayerPrefs.SetInt(P_DAILYBUYKEYCOUNT_KEY, dailyBuyKeyCnt_key);
        PlayerPrefs.SetInt(P_DAILYBUYKEYCOUNT_KEYGIFT, dailyBuyKeyCnt_keyGift);
        PlayerPrefs.SetInt(P_DAILYBUYKEYCOUNT_SHOPKEY, dailyBuyKeyCnt_shopKey);

        PlayerPrefs.SetInt(P_DAILYSECONDTURNPLATE_ITEM, dailySecondTurnplate_item);
        PlayerPrefs.SetInt(P_DAILYSECONDTURNPLATE_GEM, dailySecondTurnplate_gem);

        // Stored inverted: 0 while today's first charge is still available, matching how init
        // reads it.
        int dailyFirstCharge = isFirstDailyCharge ? 0 : 1;
        PlayerPrefs.SetInt(P_DAILYFIRSTCHARGE, dailyFirstCharge);

        // A null foundation string is skipped, so the previously stored value stays.
        if (foundation != null)
            PlayerPrefs.SetString(P_Foundation, foundation);

        PlayerPrefs.SetString(P_SID, sid.ToString());
        PlayerPrefs.SetString(P_UID, uid.ToString());
        PlayerPrefs.SetString(P_ACCOUNTNAME, accountName);
        SaveAccountPsw();

        for (int i = 0; i < DataManager.chongzhiCardNum; ++i)
        {
            ObscuredPrefs.SetInt(P_CHONGZHICARD + i, chongzhiCard[i]);
            PlayerPrefs.SetString(P_CHONGZHICARDCODES + i, chongzhiCardCodes[i]);
        }

        for (int i = 0; i < DataManager.shoppingCardNum; ++i)
        {
            ObscuredPrefs.SetInt(P_SHOPPINGCARD + i, shoppingCard[i]);
            PlayerPrefs.SetString(P_SHOPPINGCARDCODES + i, shoppingCardCodes[i]);
        }

        PlayerPrefs.SetInt(P_SLOTPLAYEDCOUNT, slotPlayedCount);
        PlayerPrefs.SetInt(P_SLOTPLAYEDCOUNT_ACTIVITY, slotPlayedCount_activity);
        PlayerPrefs.SetInt(P_SLOTTOTALCOST, slotTotalCost);
    }
#endregion
}
