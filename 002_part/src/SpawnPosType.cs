/// <summary>
/// Spawn spots for items: table top, table center or outside, placed orderly or together.
/// </summary>
public enum SpawnPosType
{
	POS_TableTop_orderly,
	POS_TableTop_together,
	POS_TableCenter_orderly,
	POS_TableCenter_together,
	POS_TableOut,
}
