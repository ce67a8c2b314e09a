/*
 * Builds the slots scene under a top-level "slots" object: a SlotManager with three reels, the
 * UIManager interface and a SlotEffectManager, using the shared builders Make, Button, Icon, Shop,
 * Opener, Popup, Hidden and Pub. Buttons are wired straight to handlers on UIManager, SlotManager
 * or their parts. The effect manager's prefab fields are set by reflection from EffectPrefab
 * before Pub. Its nested effects can only be deactivated and filled after Pub has created them.
 * SlotCashprize builds the cash-prize popup with one SinglePrize per card.
 */
using System.Reflection;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The slots scene (hero 2): SlotManager with three reels, the interface (UIManager) and the effects
/// (SlotEffectManager with the "SlotEffectPool" and its prefabs). Popups and banners are saved inactive.
/// </summary>
public static partial class Scenes
{
	public static void BuildSlots()
	{
		Transform root = Make<Transform>("slots");
		Make<SpawnPool>("SlotEffectPool", root);
		// Created first: its Awake loads the slot tables and the save that UIManager.Start reads.
		SlotManager sm = Make<SlotManager>("SlotManager", root);
		Make<DynamicNumMgr>("DynamicNumMgr", root);
		sm.slots = new SingleSlot[3];
		for (int i = 0; i < 3; i++)
		{
			sm.slots[i] = Make<SingleSlot>("slot" + i, root);
			// Each reel's target is its icon renderer's GameObject; the reel transforms are reused
			// for slotPosArr further down.
			sm.slots[i].target = Make<MeshRenderer>("icon", sm.slots[i].transform).gameObject;
		}

		UIManager ui = Make<UIManager>("UIRoot", root);
		Transform t = ui.transform;
		ui.spinStart = Button("spinStart", t, ui.onSpinButtonClicked).gameObject;
		ui.spinFree = Button("spinFree", t, ui.onSpinButtonClicked).gameObject;
		// The stop buttons call SlotManager directly, while both spin buttons share
		// onSpinButtonClicked.
		ui.stopBtn = Button("stopBtn", t, sm.OnStopClicked).gameObject;
		ui.stopBtn_auto = Button("stopBtn_auto", t, sm.OnStopAutoClicked).gameObject;
		foreach (GameObject b in new[] { ui.spinStart, ui.spinFree, ui.stopBtn })
			b.AddComponent<TweenScale>();
		ui.autoList = Make<Transform>("autoList", t).gameObject;
		foreach (string n in new[] { "5", "10", "25" })
			Make<UILabel>("label", Button("auto" + n, ui.autoList.transform, null).transform).text = n;
		ui.slotBet = Make<SlotBet>("slotBet", t);
		ui.slotBet.betLabel = Make<UILabel>("bet", ui.slotBet.transform);
		Button("btn_bet", ui.slotBet.transform, ui.slotBet.OnBetButtonClicked);
		ui.coinNumIcon = Icon("coinIcon", t, "coin");
		ui.gemNumIcon = Icon("gemIcon", t, "gem");
		ui.rewardMultiPrefab = RewardMultiPrefab();
		ui.shop = Shop(t);
		Opener("btn_close", ui.shop.transform, ui.shop.gameObject, false);
		Button("btn_addCoin", t, ui.OnAddCoinButtonClicked);
		Button("btn_addGem", t, ui.OnAddGemButtonClicked);
		ui.cashprize = SlotCashprize(t);
		Button("btn_cashprize", t, ui.onCashprizeBtnClicked);
		ui.jackpotChartor = Make<Animator>("jackpotChartor", t);
		ui.btn_libao1 = Button("btn_libao1", t, ui.on1LibaoBuyButtonClicked).gameObject;
		// Popup hides it and adds a TweenScale; unlike Pack in the main scene, it gets a buy
		// button but no close button here.
		ui.libao_CW = Popup<TweenScale>("libao_CW", t).gameObject;
		Button("btn_buy", ui.libao_CW.transform, ui.onCWLibaoBuyButtonClicked);
		ui.libao_6zhe = Button("libao_6zhe", t, ui.on6zheLibaoBuyButtonClicked).gameObject;
		ui.libao_7zhe = Button("libao_7zhe", t, ui.on7zheLibaoBuyButtonClicked).gameObject;
		ui.libao_8zhe = Button("libao_8zhe", t, ui.on8zheLibaoBuyButtonClicked).gameObject;
		ui.slotHelp = Hidden(Make<SlotHelp>("slotHelp", t));
		Pub(Make<HelpTip_level>("helpTip_level", ui.slotHelp.transform));
		Opener("btn_help", t, ui.slotHelp.gameObject, true);
		Opener("btn_close", ui.slotHelp.transform, ui.slotHelp.gameObject, false);
		Button("btn_main", t, sm.SwitchScene);
		ui.foundationCtl = Make<foundationControl>("foundation", t);
		ui.foundationMsg = ui.foundationCtl.msg = Button("foundationMsg", t, ui.foundationCtl.claimFoundation).gameObject;
		// No array length, so UIManager's array fields not set above stay null.
		Pub(ui);

		SlotEffectManager sem = Make<SlotEffectManager>("SlotEffectManager", root);
		foreach (FieldInfo f in typeof(SlotEffectManager).GetFields())
			if (f.Name.StartsWith("EFFSEN_") || f.Name.StartsWith("slot_n") || f.Name == "flySlot" || f.Name == "effnangua_02")
				f.SetValue(sem, EffectPrefab(f.Name));
		sem.slotPosArr = new Transform[3];
		for (int i = 0; i < 3; i++)
			sem.slotPosArr[i] = sm.slots[i].transform;
		// Runs after the prefab fields are set, so it keeps them and creates children only for
		// those still null, such as jackpot and congra.
		Pub(sem);
		// None of these names matches the prefab filter, so they exist only once Pub has run;
		// before it this line would hit null.
		foreach (GameObject g in new[] { sem.jackpot.gameObject, sem.congra.gameObject, sem.EFFUI_coinbox, sem.Coin_suckup, sem.Eff_wave, sem._effGezi, sem.effui_nangua01 })
			g.SetActive(false);
		Pub(sem.jackpot);
		Pub(sem.congra);
		Pub(sem.LevelUp);
	}

	/// <summary>Pumpkin effects carry EffPumpkin with a child per colour, symbol animations a SlotAnim child, the fly an "icon".</summary>
	static GameObject EffectPrefab(string name)
	{
		// Marked as an asset before any component is added, as RegisterPrefabs does; names
		// matching no case below stay bare objects.
		GameObject go = EngineHost.Asset(new GameObject(name));
		if (name == "EFFSEN_pumpkin")
			Pub(go.AddComponent<EffPumpkin>(), 3);
		else if (name.StartsWith("slot_n"))
			Make<Animator>("anim", go.transform).gameObject.AddComponent<SlotAnim>();
		else if (name == "flySlot")
			Make<MeshRenderer>("icon", go.transform);
		return go;
	}

	/// <summary>The cash-prize window: a SinglePrize per card and the exchange-code grids.</summary>
	static Cashprize SlotCashprize(Transform parent)
	{
		Cashprize cash = Popup<Cashprize>("cashprize", parent);
		// One loop fills both arrays in order: with counts 3 and 2, prize0..prize2 go to
		// chongzhiPrizes and prize3, prize4 to shoppingPrizes[0] and [1].
		cash.chongzhiPrizes = new SinglePrize[DataManager.chongzhiCardNum];
		cash.shoppingPrizes = new SinglePrize[DataManager.shoppingCardNum];
		for (int i = 0; i < cash.chongzhiPrizes.Length + cash.shoppingPrizes.Length; i++)
		{
			SinglePrize p = Make<SinglePrize>("prize" + i, cash.transform);
			p.numMixedCount = Make<Transform>("num", Make<Transform>("badge", p.transform));
			Pub(p);
			if (i < cash.chongzhiPrizes.Length)
				cash.chongzhiPrizes[i] = p;
			else
				cash.shoppingPrizes[i - cash.chongzhiPrizes.Length] = p;
		}
		cash.exchangeCode = Make<ExchangeCode>("exchangeCode", cash.transform);
		ExchangeCodeItem row = Hidden(Make<ExchangeCodeItem>("codeRow", cash.exchangeCode.transform));
		row.copyButton = Button("copyButton", row.transform, row.OnCopyButtonClicked).gameObject;
		Pub(row);
		// The hidden row becomes the template before Pub, so Pub keeps singleTemp.
		cash.exchangeCode.singleTemp = row.gameObject;
		Pub(cash.exchangeCode);
		// Set after Pub, which leaves array fields alone with no length; each entry is the
		// Transform of a UIGrid named chongzhiGrid0…, shoppingGrid0….
		cash.exchangeCode.chongZhiCardGrid = new Transform[DataManager.chongzhiCardNum];
		cash.exchangeCode.shoppingCardGrid = new Transform[DataManager.shoppingCardNum];
		for (int i = 0; i < cash.exchangeCode.chongZhiCardGrid.Length; i++)
			cash.exchangeCode.chongZhiCardGrid[i] = Make<UIGrid>("chongzhiGrid" + i, cash.exchangeCode.transform).transform;
		for (int i = 0; i < cash.exchangeCode.shoppingCardGrid.Length; i++)
			cash.exchangeCode.shoppingCardGrid[i] = Make<UIGrid>("shoppingGrid" + i, cash.exchangeCode.transform).transform;
		Button("btn_close", cash.transform, cash.OnCloseButtonClicked);
		return cash;
	}
}
