/// <summary>
/// 引导类型，名称用于存档键 "TeachGuide_" + 名称
/// </summary>
public enum TeachType_Guide
{
	Suit_enter,
	Suit_mixReward,
	Suit_skillPower,
}
