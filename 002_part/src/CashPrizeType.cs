/// <summary>
/// 兑奖卡类型
/// </summary>
public enum CashPrizeType
{
	Recharge,
	ShoppingCard,
}
