/// <summary>
/// Sends named analytics events through PlatformInterface's collectUserData. Each call passes an
/// event name and, for some events, a string array of details. Many methods are one-shot: they read
/// an integer flag from UnityEngine.PlayerPrefs and only send when it is not 1, setting it first,
/// so the event is reported once until those preferences are cleared. Index-based methods turn a
/// caller's zero-based index into a label from one of the static string tables, and most of them
/// send the index plus one alongside it. The remaining methods send on every call and keep no
/// stored state.
/// </summary>
public class BuriedPoint
{
    private const string Prefix = "BuriedPoint_";
    /// <summary>
    /// Labels for dailyMisson events. CollectDailyMissonPoint reads this table from index 0 but
    /// reports index+1, so index 0 sends "1" with the first label.
    /// </summary>
    private static string[] dailyMissonList = {"收集金币","启动拉霸机","收集宝石","开启扭蛋","击杀怪物","收集宝箱","收集combo币","开启宝箱"};
    /// <summary>
    /// Read by CollectOpenChestTypePoint, which reports the raw index rather than index+1, so 0
    /// sends "0". Only 0 and 1 are valid.
    /// </summary>
    private static string[] openChestTypeList = {"用钻石开启宝箱","用钥匙开启宝箱"};
    private static string[] chestTypeList = {"铜箱子","银箱子","金箱子","宝石箱子"};
    private static string[] watchVideoList = {"商店金币页","商店钻石页","技能CD时","金币不足时弹出"};
    /// <summary>
    /// Parallel to IAPRMBList: both hold 16 entries read at the same index. The IAP senders report
    /// that index unchanged, so valid indices run from 0 to 15.
    /// </summary>
    public static string[] IAPList = {"", "去除广告", "50钻石", "666钻石", "1388钻石", "3护墙", "2推板加长", "10护墙和10推板加长", "体验礼包(1元礼包)", "至尊礼包(畅玩礼包)", "限时8折畅玩礼包", "限时7折道具礼包", "限时6折宝石礼包", "1万能钥匙", "万能钥匙礼包", "首冲120钻石礼包"};
    /// <summary>
    /// Read only by the debug log in CollectIAPPoint, where the value at the caller's index is
    /// printed as the cost.
    /// </summary>
    public static string[] IAPRMBList = { "", "1", "5", "60", "128", "6", "6", "30", "1", "25","20","21","7","5","39","6" };
    /// <summary>
    /// With two entries, CollectBuyItemPoint and CollectBuyItem1Point accept only index 0 or 1. Any
    /// other value throws IndexOutOfRangeException before anything is sent.
    /// </summary>
    private static string[] BuyItemList = {"护墙", "退币拉伸"};
    /// <summary>
    /// Five entries shared by the changeCoin and changeCoin1 events. Index 4 reports "5" with the
    /// last label.
    /// </summary>
    private static string[] changeCoinList = { "10钻石兑换50金币", "20钻石兑换110金币", "50钻石兑换270金币", "100钻石兑换580金币", "200钻石兑换1200金币" };
    /// <summary>
    /// Three entries shared by the buyKey and buyKey1 events, so valid indices are 0 to 2.
    /// </summary>
    private static string[] buyKeyList = { "45钻石兑换5把", "85钻石兑换10把", "120钻石兑换20把" };

    public static void CollectPoint_onStart()
    {
        PlatformInterface.getInstance().collectUserData("onStart");
    }
    public static void CollectPoint_onEnd()
    {
        PlatformInterface.getInstance().collectUserData("onEnd");
    }
    public static void CollectPoint_onPause()
    {
        PlatformInterface.getInstance().collectUserData("onPause");
    }
    public static void CollectPoint_onResume()
    {
        PlatformInterface.getInstance().collectUserData("onResume");
    }
    public static void CollectUniquePayingUser()
    {
        // A missing key reads as 0, so the first call sends. Because the flag is set before the
        // send, later calls skip the event until PlayerPrefs is cleared.
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_uniquePayingUser", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_uniquePayingUser" , 1);
            PlatformInterface.getInstance().collectUserData("uniquePayingUser");
        }
    }
    public static void CollectUniqueLevelPlayer(int stage,int userLvl)
    {
        // Each stage and level pair has its own flag. For example, stage 3 and userLvl 12 build
        // the key BuriedPoint_uniqueLevelPlayer3_12 and send the detail "3_12", while stage 3 with
        // userLvl 13 is still reported separately.
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_uniqueLevelPlayer"+stage+"_"+userLvl, 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_uniqueLevelPlayer"+stage+"_"+userLvl, 1);
            PlatformInterface.getInstance().collectUserData("uniqueLevelPlayer", new string[] { stage.ToString()+"_"+userLvl.ToString() });
        }
    }
    public static void CollectUniqueScenePlayer(int sceneId)
    {
        // The key joins the scene id with no separator, so scene 5 uses
        // BuriedPoint_uniqueScenePlayer5 and each scene is reported once.
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_uniqueScenePlayer" + sceneId, 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_uniqueScenePlayer" + sceneId, 1);
            PlatformInterface.getInstance().collectUserData("uniqueScenePlayer", new string[] {sceneId.ToString()});
        }
    }

    public static void CollectUniqueItemBuyerPoint()
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_uniqueItemBuyer", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_uniqueItemBuyer", 1);
            PlatformInterface.getInstance().collectUserData("uniqueItemBuyer");
        }
    }
    public static void CollectDailyMissonPoint(int index)
    {
        // Sends a one-based number with its label. The index must be 0 to 7, or the array access
        // throws before the event is sent.
        PlatformInterface.getInstance().collectUserData("dailyMisson", new string[] { (index + 1).ToString(), dailyMissonList[index] });
    }
    public static void CollectUniqueChangeCoinPoint()
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_uniqueChangeCoin", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_uniqueChangeCoin", 1);
            PlatformInterface.getInstance().collectUserData("uniqueChangeCoin");
        }
    }
    public static void CollectUniqueChestPlayerPoint()
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_uniqueChestPlayer", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_uniqueChestPlayer", 1);
            PlatformInterface.getInstance().collectUserData("uniqueChestPlayer");
        }
    }
    public static void CollectOpenChestTypePoint(int index)
    {
        PlatformInterface.getInstance().collectUserData("openChestType", new string[] { index.ToString(), openChestTypeList[index] });
    }
    public static void CollectOpenChestPoint(int index)
    {
        // With four chest labels, index 2 sends "3" with the third label.
        PlatformInterface.getInstance().collectUserData("openChest", new string[] { (index + 1).ToString(), chestTypeList[index] });
    }
    public static void CollectSuitMade1Point(int userLvl)
    {
        // Only the first call sends, so the recorded userLvl is the level passed at that moment.
        // Later calls report nothing for suitMade1.
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_suitMade1", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_suitMade1", 1);
            PlatformInterface.getInstance().collectUserData("suitMade1", new string[] { userLvl.ToString() });
        }
    }
    public static void CollectSuitMade2Point(int userLvl)
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_suitMade2", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_suitMade2", 1);
            PlatformInterface.getInstance().collectUserData("suitMade2", new string[] { userLvl.ToString() });
        }
    }
    public static void CollectSuitMadeLevel1Point(int suitMadeCount)
    {
        // Unlike suitMade1, this sends on every call and carries the caller's count each time.
        PlatformInterface.getInstance().collectUserData("suitMadeLevel1", new string[] { suitMadeCount.ToString() });
    }
    public static void CollectSuitMadeLevel2Point(int suitMadeCount)
    {
        PlatformInterface.getInstance().collectUserData("suitMadeLevel2", new string[] { suitMadeCount.ToString() });
    }
    public static void CollectSellSuitPoint()
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_sellSuit", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_sellSuit", 1);
            PlatformInterface.getInstance().collectUserData("sellSuit");
        }
    }
    public static void CollectUniqueVideoPlayerPoint()
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_uniqueVideoPlayer", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_uniqueVideoPlayer", 1);
            PlatformInterface.getInstance().collectUserData("uniqueVideoPlayer");
        }
    }
    public static void CollectWatchVideoPoint(int index)
    {
        // Four labels, so index 0 to 3 sends "1" to "4" with its label.
        PlatformInterface.getInstance().collectUserData("watchVideo", new string[] { (index+1).ToString(), watchVideoList[index] });
    }
    public static void CollectDailyMissonClickPoint()
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_dailyMissonClick", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_dailyMissonClick", 1);
            PlatformInterface.getInstance().collectUserData("dailyMissonClick");
        }
    }
    public static void CollectKeyBuyerPoint()
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_keyBuyer", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_keyBuyer", 1);
            PlatformInterface.getInstance().collectUserData("keyBuyer");
        }
    }
    public static void CollectIAPPoint(int index)
    {
        // Logs the name and cost for the index before sending. An index outside 0 to 15 throws in
        // this log line, so no event is sent.
        UnityEngine.Debug.Log("CollectIAPPoint  index=" + index + "  name=" + IAPList[index]+" cost = "+IAPRMBList[index]);
        PlatformInterface.getInstance().collectUserData("IAP", new string[] { index.ToString(), IAPList[index]});
    }

    public static void CollectIAP1Point(int index)
    {
        // Sends the same details as CollectIAPPoint under the IAP1 name, without the log line.
        PlatformInterface.getInstance().collectUserData("IAP1", new string[] { index.ToString(), IAPList[index] });
    }

    public static void CollectSkillUserPoint()
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_skillUser", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_skillUser", 1);
            PlatformInterface.getInstance().collectUserData("skillUser" );
        }
    }
    public static void CollectBuyItemPoint(int index)
    {
        PlatformInterface.getInstance().collectUserData("buyItem", new string[] { (index+1).ToString(), BuyItemList[index] });
    }
    public static void CollectBuyItem1Point(int index)
    {
        PlatformInterface.getInstance().collectUserData("buyItem1",new string[] { (index + 1).ToString(), BuyItemList[index] });
    }
    public static void CollectChangeCoinPoint(int index)
    {
        PlatformInterface.getInstance().collectUserData("changeCoin", new string[] { (index + 1).ToString(), changeCoinList[index] });
    }
    public static void CollectChangeCoinPoint1(int index)
    {
        PlatformInterface.getInstance().collectUserData("changeCoin1", new string[] { (index + 1).ToString(), changeCoinList[index] });
    }
    public static void CollecBuyKeyPoint(int index)
    {
        PlatformInterface.getInstance().collectUserData("buyKey", new string[] { (index + 1).ToString(), buyKeyList[index] });
    }
    public static void CollecBuyKey1Point(int index)
    {
        PlatformInterface.getInstance().collectUserData("buyKey1", new string[] { (index + 1).ToString(), buyKeyList[index] });
    }
    public static void Collect1LibaoPoint()
    {
        // One-shot like the others: only the first call on this install sends 1Libao.
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_1Libao", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_1Libao", 1);
            PlatformInterface.getInstance().collectUserData("1Libao");
        }
    }
    public static void Collect1Libao1Point()
    {
        // Sends on every call, while Collect1LibaoPoint reports only the first time.
        PlatformInterface.getInstance().collectUserData("1Libao1");
    }
    public static void CollectCWLibaoPoint()
    {
        // The flag key here is the plain name CWLibao, separate from the BuriedPoint_-prefixed
        // keys used elsewhere, so clearing those keys would not reset it.
        if (UnityEngine.PlayerPrefs.GetInt("CWLibao", 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("CWLibao", 1);
            PlatformInterface.getInstance().collectUserData("CWLibao");
        }
    }
    public static void CollectCWLibao1Point()
    {
        PlatformInterface.getInstance().collectUserData("CWLibao1");
    }
    public static void CollectPoint_6libao()
    {
        PlatformInterface.getInstance().collectUserData("6libao");
    }
    public static void CollectPoint_7libao()
    {
        PlatformInterface.getInstance().collectUserData("7libao");
    }
    public static void CollectPoint_8libao()
    {
        PlatformInterface.getInstance().collectUserData("8libao");
    }
    public static void CollectPoint_1keylibao()
    {
        PlatformInterface.getInstance().collectUserData("1keylibao");
    }
    public static void CollectPoint_keylibao()
    {
        PlatformInterface.getInstance().collectUserData("keylibao");
    }
    public static void CollectPoint_laba(int slotID,string name,int count)
    {
        // The details go out in argument order: slotID, name, then count.
        PlatformInterface.getInstance().collectUserData("laba", new string[] { slotID.ToString(), name, count.ToString() });
    }
    public static void CollectPoint_labaxiaofei(int cost,int playCount,int totalCost)
    {
        // The three numbers are sent as text in argument order: cost, playCount, totalCost.
        PlatformInterface.getInstance().collectUserData("labaxiaofei", new string[] { cost.ToString(), playCount.ToString(), totalCost.ToString()});
    }
    /// <summary>
    /// The parameters arrive as (userLvl, stage), but the key and detail put stage first, so
    /// userLvl 12 with stage 3 sends "3_12". This flag uses its own BuriedPoint_uniquePlayer key,
    /// so it is tracked apart from CollectUniqueLevelPlayer for the same pair.
    /// </summary>
    public static void CollectPoint_uniquePlayer(int userLvl,int stage)
    {
        if (UnityEngine.PlayerPrefs.GetInt("BuriedPoint_uniquePlayer" + stage + "_" + userLvl, 0) != 1)
        {
            UnityEngine.PlayerPrefs.SetInt("BuriedPoint_uniquePlayer" + stage + "_" + userLvl, 1);
            PlatformInterface.getInstance().collectUserData("uniquePlayer", new string[] { stage.ToString() + "_" + userLvl.ToString() });
        }
    }
    public static void CollectPoint_useGem(int gemCostId)
    {
        PlatformInterface.getInstance().collectUserData("useGem", new string[] { gemCostId.ToString()});
    }
    /// <summary>
    /// Returns true once per local calendar day for each event name, and false on later calls that
    /// day. It marks the day by storing 100 under a key made of today's date text followed by the
    /// event name.
    /// </summary>
    private static bool CheckDailyCanSend(string eventname)
    {
        System.DateTime dt = System.DateTime.Now;
        // DateTime.ToString uses the current culture's format, so the key text depends on the
        // device's locale settings. Date drops the time of day, so every call on the same day
        // builds the same key.
        string today = dt.Date.ToString();
     
        // A key not yet stored reads as 0, which is not 100, so the first check of the day passes
        // and writes the marker.
        if (UnityEngine.PlayerPrefs.GetInt(today + eventname) != 100)
        {
            UnityEngine.PlayerPrefs.SetInt(today + eventname, 100);
            return true;
        }
        return false;
    }
}
