/// <summary>
/// Names the background music tracks; their values run 0 to 4 in declaration order.
/// </summary>
public enum BgMusicType
{
	bgm_stage1,
	bgm_stage2,
	bgm_skill1,
	bgm_skill2,
	bgm_spin1,
}
