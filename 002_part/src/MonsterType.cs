//怪物类型，数值等于tbl_Monster的pid列
public enum MonsterType
{
	IDX_OFFSET = 11,
	NORMAL1 = 1001,
	/// <summary>
	/// NORMAL1 shares 1001, so ToString on that value may give either name.
	/// </summary>
	NOMAL_STAGE_1_LEVEL_1 = 1001,
	NOMAL_STAGE_3_LEVEL_10 = 1011,
	DROP_STAGE_1_LEVEL_2 = 1101,
}
