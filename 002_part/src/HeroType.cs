/// <summary>
/// 英雄（关卡）类型，数值即英雄索引，名称用于存档键
/// </summary>
public enum HeroType
{
	Apple = 0,
	ChildFood = 1,
	Slots = 2,
}
