//宝石类型，第i个宝石为i+1
public enum GemType
{
	Gem1 = 1,
	Gem2,
	Gem3,
	Gem4,
	Gem5,
	Gem6,
	Gem7,
}
