using System;
using System.Collections.Generic;

/// <summary>
/// Talks to the game server: asks for the feature switches once, when first created, and for the
/// state of cash-prize codes. Answers arrive on a later frame.
/// </summary>
public class NetManager
{
	private static NetManager me;
	private Dictionary<string, bool> switches = new Dictionary<string, bool>();
	private bool hasGetSwitch = false;

	// Raised once, when the switches arrive; later readers check HasGetSwitch instead.
	public event Action EndGetSwitchEvent;

	public static NetManager Instance
	{
		get
		{
			if (me == null)
			{
				me = new NetManager();
				GameServer.GetSwitches(me.OnGetSwitch);
			}
			return me;
		}
	}

	public bool HasGetSwitch
	{
		get { return hasGetSwitch; }
	}

	// False until the server answered, and for any switch it did not report.
	public bool SwitchState(NetSevSwitchType type)
	{
		bool on;
		return switches.TryGetValue(type.ToString(), out on) && on;
	}

	void OnGetSwitch(Dictionary<string, bool> states)
	{
		switches = states;
		hasGetSwitch = true;
		Action e = EndGetSwitchEvent;
		EndGetSwitchEvent = null;
		if (e != null)
		{
			e();
		}
	}

	// 0 new, 1 invalid, 2 error1, 3 used, 4 error2 (see ExchangeCodeItem).
	public void SpinCodeCheck(string code, Action<int> onResult)
	{
		GameServer.CheckSpinCode(code, onResult);
	}
}
