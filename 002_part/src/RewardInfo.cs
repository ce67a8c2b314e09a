/// <summary>
/// 一项奖励：物品id（或套装标记）与数量
/// </summary>
public class RewardInfo
{
	/// <summary>
	/// 套装碎片的type = SuitFlag + 套装id，与物品id（小于SuitFlag）不冲突
	/// </summary>
	public const int SuitFlag = 1000;

	public int type;
	public int count;

	public void ToSuitIdx()
	{
		type = SuitFlag + type;
	}
}
