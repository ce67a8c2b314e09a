using UnityEngine;

public class BaseDataType
{
    //文件表的枚举类型
    public enum FileType
    {
        Level = 0,              //关卡
        Item,                   //物品描述
        Spin,                   //轮盘掉落
        ItemDrop,               //物品掉落
        Monster,                //怪物属性
        MonsterRefresh,         //怪物规则
        FruitMachine,           //扭蛋机
        OtherSetting,           //其他
        DailyMission,           //任务
        Suit,                   //套装
        Egg,                    //蛋信息
        ShopGem,                //购买钻石
        ShopCoin,               //购买金币
        ShopItem,               //购买道具
        JewelSpin,              //钻石抽奖
        Chest,                  //宝箱
        Tips,                   //提示
    }
    
    public static string FileHead = Application.streamingAssetsPath + "/Config/Android/CN/tbl_";
    /// <summary>
    /// Indexed by (int)FileType, so entries must stay in enum order. Full path is FileHead + name +
    /// FileEx, e.g. Spin (2) gives tbl_SpinItems.dat under Config/Android/CN.
    /// </summary>
    public static string[] FilePath =
    {
        //Level
        "Level",
        //Item
        "Item",
        //SpinItems
        "SpinItems",
        //ItemDrop
        "ItemDrop",
        //Monster
        "Monster",
        //MonsterRefresh
        "MonsterRefresh",
        //FruitMachine
        "FruitMachine",
        //OtherSetting
        "OtherSetting",
        //Daily Mission
        "DailyMission",

        "Suit",

        "Egg",

        "ShopGem",
        "ShopCoin",
        "ShopItem",

        "JewelSpin",

        "Chest",

        "Tips"
    };
    public const string FileEx = ".dat";
    /// <summary>
    /// Must equal the number of FileType values and FilePath entries (17).
    /// </summary>
    const int TableCount = 17;
}
