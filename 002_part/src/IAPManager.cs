using System;
using System.Collections.Generic;

/// <summary>
/// In-app purchases through the platform plugin. A purchase's callback runs only when the plugin
/// answers that it was paid.
/// </summary>
public class IAPManager
{
	private static IAPManager me;
	Dictionary<IapType, Action> callbackMap = new Dictionary<IapType, Action>();

	// The numbers are the indices of BuriedPoint.IAPList, which start at 1.
	public enum IapType
	{
		DelAD_RMB1 = 1,
		BuyGem_RMB5 = 2,
		BuyGem_RMB60 = 3,
		BuyGem_RMB120 = 4,
		Prop_wall_RMB6 = 5,
		Prop_push_RMB6 = 6,
		Prop_wallAndPush_RMB30 = 7,
		Gift_RMB1 = 8,
		Gift_CW = 9,
		Gift8zhe = 10,
		Gift7zhe = 11,
		Gift6zhe = 12,
		Key2 = 13,
		GiftKeys = 14,
	}

	// Raised for each paid order that was not delivered before (CheckOrder).
	public event Action<IapType> onCherkOrderResult;

	public static IAPManager Instance
	{
		get
		{
			if (me == null)
			{
				me = new IAPManager();
			}
			return me;
		}
	}

	public void BuyIap(IapType type, Action onSuccess)
	{
		// Kept before asking, as the answer may come at once.
		callbackMap[type] = onSuccess;
		PlatformInterface pi = PlatformInterface.getInstance();
		pi.pay((int)type, pi.getOrderID(), 0);
	}

	public void PayResult(bool paid, int iapType)
	{
		Action a;
		if (!callbackMap.TryGetValue((IapType)iapType, out a))
		{
			return;
		}
		callbackMap.Remove((IapType)iapType);
		if (!paid)
		{
			Tooltip.Instance.ShowEasyTip("购买失败");
			return;
		}
		BuriedPoint.CollectIAPPoint(iapType);
		a();
	}

	public void CheckOrder()
	{
		PlatformInterface.getInstance().CheckOrder();
	}

	public void CheckOrderResult(bool paid, int iapType)
	{
		if (paid && onCherkOrderResult != null)
		{
			onCherkOrderResult((IapType)iapType);
		}
	}
}
