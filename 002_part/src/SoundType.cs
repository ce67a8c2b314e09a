/// <summary>
/// Sound ids: the listed names take 0 to 18, and game_slot01 is fixed at 20, so 19 has no name.
/// </summary>
public enum SoundType
{
	game_getcoin = 0,
	game_getspecial,
	game_coin_fly,
	game_coinbig,
	game_boxmiss,
	game_punch01,
	game_punch02,
	game_punch03,
	game_skill1fire,
	game_spin,
	game_wall,
	sys_jackpotget,
	sys_mixreward,
	sys_skillcooldown,
	sys_slide,
	sys_slotsuccess,
	sys_spincoin,
	sys_spingem,
	sys_unlock,
	//怪物拉霸音效按MonsterType顺序接在game_slot01之后
	game_slot01 = 20,
}
