using UnityEngine;

/// <summary>
/// Hands the platform plugin's answers to the game: purchases and recovered orders to IAPManager,
/// ad results to ADManager, and a confirmed channel exit quits the game.
/// </summary>
public class unityPlatformMessageHandle : PlatformMessageHandle
{
	// Called on every start- and main-scene load; registers only once.
	public static void InitSelf()
	{
		if (!(getInstance() is unityPlatformMessageHandle))
		{
			setInstance(new unityPlatformMessageHandle());
		}
	}

	public override void paynotify(bool b, int IapType, string PayId, int payType)
	{
		IAPManager.Instance.PayResult(b, IapType);
	}

	public override void checkNotify(bool b, int iapType, int payType, string order)
	{
		IAPManager.Instance.CheckOrderResult(b, iapType);
	}

	public override void ADNotify(bool arg0, string arg1)
	{
		ADManager.Instance.advertisementResult(arg0, int.Parse(arg1));
	}

	public override void channelExitNotify(bool arg0, bool arg1)
	{
		if (arg0)
		{
			Application.Quit();
		}
	}
}
