/*
 * Fills the cash-prize window from saved data and links each prize slot with the exchange-code
 * grid. Init reads each card's fragment count and code from DataManager. It hands any stored code
 * to exchangeCode and subscribes to both sides' events. Clicking a prize opens its grid and clears
 * its new mark. A valid code from exchangeCode marks the matching prize and the global new-code
 * flag. EnableEvt is raised each time the window is activated.
 */
using UnityEngine;

/// <summary>
/// 兑奖窗口（老虎机场景）：每张卡的碎片进度与已得的兑换码
/// </summary>
public class Cashprize : MonoBehaviour
{
	public delegate void EnableHandler();
	public event EnableHandler EnableEvt;

	public SinglePrize[] chongzhiPrizes;
	public SinglePrize[] shoppingPrizes;
	public ExchangeCode exchangeCode;

	void OnEnable()
	{
		if (EnableEvt != null)
		{
			EnableEvt();
		}
	}

	public void Init()
	{
		DataManager dm = SaveDataManager.Instance._dataManager;
		exchangeCode.ItemValidEvent += ItemValidNotify;

		// The loops index both prize arrays up to chongzhiCardNum and shoppingCardNum, so each
		// array must be at least that long.
		for (int i = 0; i < DataManager.chongzhiCardNum; i++)
		{
			InitPrize(chongzhiPrizes[i], CashPrizeType.Recharge, i, dm.chongzhiCard[i], dm.chongzhiCardCodes[i]);
		}
		for (int i = 0; i < DataManager.shoppingCardNum; i++)
		{
			InitPrize(shoppingPrizes[i], CashPrizeType.ShoppingCard, i, dm.shoppingCard[i], dm.shoppingCardCodes[i]);
		}
	}

	void InitPrize(SinglePrize prize, CashPrizeType type, int index, int count, string code)
	{
		prize.cardType = type;
		prize.itemIndex = index;
		// Only the count comes from saved data; the name and icon already set on the prize in the
		// scene are passed back unchanged.
		prize.SetData(count, prize.itemName.text, prize.icon.spriteName);
		prize.CheckEvent += CheckNotify;
		// A card with no saved code gets no exchange item.
		if (!string.IsNullOrEmpty(code))
		{
			exchangeCode.AddItem(type, index, code);
		}
	}

	void CheckNotify(SinglePrize sender)
	{
		exchangeCode.ShowGrid(sender.cardType, sender.itemIndex);
		sender.SetNewMsgVisiable(false);
	}

	void ItemValidNotify(CashPrizeType type, int index)
	{
		// index is the itemIndex given in InitPrize, so it finds the same prize again.
		SinglePrize[] prizes = type == CashPrizeType.Recharge ? chongzhiPrizes : shoppingPrizes;
		prizes[index].SetNewMsgVisiable(true);
		UIManager.Instance.ShowNewCodeFlag();
	}

	public void OnCloseButtonClicked()
	{
		gameObject.SetActive(false);
	}
}
