/// <summary>
/// Kinds of coin change; the values are 0, 1 and 2 in declaration order.
/// </summary>
public enum CoinChangeType
{
	ToLong,
	ToBig,
	ToHalfLong,
}
