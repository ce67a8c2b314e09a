/// <summary>
/// 带按钮提示框的按钮行为
/// </summary>
public enum TooltipType
{
	Button_toShop,
	Button_transStage,
	Gift4FstNoCoin,
	TeachBossReward,
}
