/// <summary>
/// 界面显示的文字，数组按关卡索引
/// </summary>
public static class Words
{
	/// <summary>
	/// Each array has three entries, one per stage index 0 to 2, so adding a stage means adding an
	/// entry to all three arrays.
	/// </summary>
	public static string[] stageDes = {
		"番茄关卡：推下金币，击败怪物，收集套装",
		"洋葱关卡：金币更多，怪物更强，奖励更丰厚",
		"老虎机：转动转盘，赢取大奖",
	};

	public static string[] stageLockInfo = {
		"关卡未解锁",
		"金币达到500即可解锁此关卡",
		"关卡未解锁",
	};

	public static string[] stageCondition = {
		"金币不足，无法进入此关卡",
		"金币不足500，无法进入此关卡",
		"金币不足，无法进入此关卡",
	};

	public static string BuySucess = "购买成功！";
	public static string activityServClosed = "活动暂未开放，敬请期待";
	public static string contentCopied = "已复制到剪贴板";
	public static string Gift4FstNoCoinInStage1 = "金币用完了？送你一份礼物，继续加油！";
	public static string Gift4FstNoCoinInStage2 = "金币用完了？送你300金币，继续加油！";
	/// <summary>
	/// gotostage2 and the index-1 entries above all repeat the figure 500 as plain text, so they
	/// must be edited together.
	/// </summary>
	public static string gotostage2 = "金币已达到500，是否前往洋葱关卡？";
	public static string NotEnoughCoin = "金币不足，去商店看看吧";
	public static string NotEnoughPower = "能量不足，无法使用技能";
	public static string NotEnoughSuit = "套装部件不足，无法合成";
	public static string TeachBossRewardInfo = "击败BOSS可获得丰厚奖励！";
}
