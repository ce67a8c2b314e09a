/// <summary>
/// 教学界面类型，名称用于存档键 "TeachView_" + 名称
/// </summary>
public enum TeachType_View
{
	/// <summary>
	/// Member names form save keys, so renaming a member loses the stored state for that view.
	/// </summary>
	CoinChangeValue,
	FirstBoss,
	FirstEnter,
	GetCombo,
	GetJackpot,
	KillMon_coin,
	KillMon_coinToBig,
	KillMon_coinToLong,
	KillMon_LaBa,
	KillMon_tableShake,
	SlideToStage,
	SwitchScene,
	TimeBox,
}
