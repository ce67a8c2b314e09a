//物品类型，数值等于tbl_Item的type列
public enum EItemType
{
	/// <summary>
	/// No member has value 0, so a default value matches none of these.
	/// </summary>
	Coin = 1,
	VCoin = 2,
	SCoin = 3,
	Combo = 4,
	Gem = 5,
	Egg = 6,
	CrystalBall = 7,
	Key = 8,
	Chest = 9,
	LABA = 10,
}
