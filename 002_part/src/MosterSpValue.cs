//怪物特殊效果，数值等于tbl_Monster的spValue列第一个值
public enum MosterSpValue
{
	/// <summary>
	/// No member is 0, so a default value matches none of these.
	/// </summary>
	CoinToBig = 1,
	SlightShake = 2,
	CoinToHalfLong = 3,
}
