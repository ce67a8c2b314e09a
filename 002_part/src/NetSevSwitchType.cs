/// <summary>
/// Feature switches the game server reports (NetManager.SwitchState).
/// </summary>
public enum NetSevSwitchType
{
	PopGift,
	TimeLimit_6Zhe,
	TimeLimit_7Zhe,
	TimeLimit_8Zhe,
	CashActivity,
	SlotStage,
	FirtCharge,
	LBNotice,
}
