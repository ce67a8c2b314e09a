/*
 * Plays the slots scene as a player would, clicking its NGUI buttons and running frames until the
 * reels settle, then checks coins, levels, bets, jackpot points and saved values. Open loads the
 * scene with a SoundManager already present and stores its UIManager and SlotManager in ui and sm
 * for the test. Results come from the cheat tables, and the row is picked by how many plays have
 * been made, so tests set slotPlayedCount before spinning. Spin, RunUntilIdle and RunUntilPlayed
 * advance the host frame by frame, with a cap on the loop so a stalled machine ends the wait
 * instead of hanging.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Slots scene (issue 9), through the scene as Scenes builds it. The tables fix the first plays:
/// tbl_CheatBook 1 = three "number" symbols paying 10x, 2 = three pumpkins paying 5x (3 jackpot
/// points), 3 = no line; tbl_CheatBook_bonus (free spins) 1 = three bars paying 100x, 2 = no line.
/// </summary>
public class SlotsTests : GameTest
{
	UIManager ui;
	SlotManager sm;

	DataManager Data { get { return SaveDataManager.Instance._dataManager; } }

	/// <summary>Opens the slots scene as the start leaves it (its SoundManager survives the load).</summary>
	void Open()
	{
		Scenes.RegisterAll();
		Object.Instantiate(Resources.Load("Prefab/SoundManager"));
		EngineHost.LoadSceneNow("slots");
		EngineHost.Frames(2);
		ui = UIManager.Instance;
		sm = SlotManager.Instance;
	}

	static void Click(Transform parent, string name)
	{
		NGUIHost.Click(parent.Find(name).gameObject);
	}

	/// <summary>Runs until the reels are idle, then lets the coin counters finish.</summary>
	static void RunUntilIdle()
	{
		// One frame first, so a spin just clicked has left Ready before the loop checks it;
		// without that frame the loop could exit at once. 3000 frames caps the wait.
		EngineHost.Frame();
		for (int i = 0; i < 3000 && SlotManager.currentState != SlotState.Ready; i++)
			EngineHost.Frame();
		EngineHost.RunSeconds(2f);
	}

	void Spin()
	{
		NGUIHost.Click(ui.spinStart);
		RunUntilIdle();
	}

	void RunUntilPlayed(int count)
	{
		// Stops when the played count reaches count, or after 30000 frames so a stalled auto-spin
		// cannot hang the test.
		for (int i = 0; i < 30000 && Data.slotPlayedCount < count; i++)
			EngineHost.Frame();
	}

	[Fact]
	public void SceneOpensWithCoinsLevelBetsPoolAndJackpotPoints()
	{
		Open();
		Assert.Equal("200", Shown(ui.coins));
		Assert.Equal("1", Shown(ui.level));
		Assert.Equal("10", ui.slotBet.betLabel.text);
		Assert.Equal("100", Shown(ui.poolCoins));
		Assert.Equal("0", Shown(ui.jackpotcurr));
		Assert.Equal("30", Shown(ui.jackpotTarget));
		Assert.True(ui.spinStart.activeSelf);
		Assert.False(ui.spinFree.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SpinCostsTheBetShowsTheTableResultAndPaysIt()
	{
		Open();
		NGUIHost.Click(ui.spinStart);
		// One frame after the click, the bet of 10 is taken (200 to 190) and the stop button
		// replaces start.
		EngineHost.Frame();
		Assert.Equal(SlotState.Moving, SlotManager.currentState);
		Assert.Equal(190, (int)Data.coins);
		Assert.True(ui.stopBtn.activeSelf);
		Assert.False(ui.spinStart.activeSelf);

		RunUntilIdle();
		// Cheat row 1 lands symbol id 6 on every reel and pays 10x the bet: 190 + 100 = 290. The
		// bet also counts as slots exp, held at index 2.
		Assert.All(sm.slots, s => Assert.Equal(6, s.Data.m_id));
		Assert.Equal(290, (int)Data.coins);
		Assert.Equal("290", Shown(ui.coins));
		Assert.Equal(EffCongraType.Amazing, SlotEffectManager.Instance.congra.CurrType);
		Assert.Equal(1, Data.slotPlayedCount);
		Assert.Equal(10, Data.slotTotalCost);
		Assert.Equal(10, Data.exp[2]);
		Assert.True(ui.spinStart.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void StopButtonStopsTheReelsAtOnce()
	{
		Open();
		NGUIHost.Click(ui.spinStart);
		EngineHost.Frame();
		// Stopping right after the start still lands the same cheat result within two frames.
		NGUIHost.Click(ui.stopBtn);
		EngineHost.Frames(2);
		Assert.All(sm.slots, s => Assert.Equal(6, s.Data.m_id));
	}

	[Fact]
	public void FreeSpinCostsNothingAndCountsDown()
	{
		// Two free spins are saved under FreeLaba before the scene loads, so the free button shows
		// instead of the paid one.
		ObscuredPrefs.SetInt("FreeLaba", 2);
		Open();
		Assert.True(ui.spinFree.activeSelf);
		Assert.Equal("2", Shown(ui.numFreeCount));

		NGUIHost.Click(ui.spinFree);
		RunUntilIdle();
		Assert.Equal(1, (int)Data.freeLaba);
		Assert.Equal("1", Shown(ui.numFreeCount));
		Assert.All(sm.slots, s => Assert.Equal(11, s.Data.m_id));
		// Free row 1 is three bars paying 100x the bet of 10, so 1000 coins are added and nothing
		// is spent.
		Assert.Equal(200 + 1000, (int)Data.coins);
		Assert.True(ui.spinFree.activeSelf);

		NGUIHost.Click(ui.spinFree);
		RunUntilIdle();
		Assert.Equal(0, (int)Data.freeLaba);
		// Free row 2 has no line, so coins stay at 1200. slotTotalCost stays 0 because free spins
		// add no cost, and with no free spins left the paid button returns.
		Assert.Equal(1200, (int)Data.coins);
		Assert.Equal(0, Data.slotTotalCost);
		Assert.False(ui.spinFree.activeSelf);
		Assert.True(ui.spinStart.activeSelf);
	}

	[Fact]
	public void HoldOpensTheAutoListAndAutoSpinRunsNTimes()
	{
		Open();
		// Holding start for more than 1 s opens the auto list instead of spinning.
		NGUIHost.Press(ui.spinStart, true);
		EngineHost.RunSeconds(1.1f);
		NGUIHost.Press(ui.spinStart, false);
		Assert.True(ui.autoList.activeSelf);

		Click(ui.autoList.transform, "auto5");
		EngineHost.Frame();
		Assert.False(ui.autoList.activeSelf);
		Assert.True(ui.stopBtn_auto.activeSelf);
		// auto5 starts the first of five spins at once, so the counter shows 4 remaining.
		Assert.Equal("4", Shown(ui.autoPlayTimes));
		RunUntilPlayed(5);
		RunUntilIdle();
		// The extra time checks that no sixth spin starts after the count runs out.
		EngineHost.RunSeconds(5f);
		Assert.Equal(5, Data.slotPlayedCount);
		Assert.Equal(50, Data.slotTotalCost);
		Assert.Equal("0", Shown(ui.autoPlayTimes));
		Assert.True(ui.spinStart.activeSelf);
		Assert.False(ui.stopBtn_auto.activeSelf);
	}

	[Fact]
	public void AutoSpinStopsWhenStopAutoIsClicked()
	{
		Open();
		// Called directly with the auto25 item, as the list's click handler would call it.
		ui.onAutoSpinBtnClicked(ui.autoList.transform.Find("auto25").gameObject);
		RunUntilPlayed(2);
		// Stopping after two plays lets the current spin finish but starts no further one.
		NGUIHost.Click(ui.stopBtn_auto);
		RunUntilIdle();
		EngineHost.RunSeconds(5f);
		Assert.Equal(2, Data.slotPlayedCount);
		Assert.True(ui.spinStart.activeSelf);
		Assert.False(ui.stopBtn_auto.activeSelf);
	}

	[Fact]
	public void BetIsChosenAmongTheLevelsThree()
	{
		Open();
		// btn_bet steps through the level's three bets, 10, 20 and 50, and then wraps back to 10.
		// At 20 the 10x row pays 200: 200 - 20 + 200.
		Click(ui.slotBet.transform, "btn_bet");
		Assert.Equal("20", ui.slotBet.betLabel.text);
		Spin();
		Assert.Equal(200 - 20 + 200, (int)Data.coins);

		Click(ui.slotBet.transform, "btn_bet");
		Assert.Equal("50", ui.slotBet.betLabel.text);
		Click(ui.slotBet.transform, "btn_bet");
		Assert.Equal("10", ui.slotBet.betLabel.text);
	}

	[Fact]
	public void ExpRaisesTheLevelWithItsRewardAndNewBets()
	{
		Open();
		// 95 exp plus the bet of 10 reaches level 2, which pays 200 coins and raises the first bet
		// to 20: 200 - 10 + 100 + 200.
		Data.exp[2] = 95;
		Spin();
		Assert.Equal(2, Data.level[2]);
		Assert.Equal("2", Shown(ui.level));
		Assert.Equal(2, SlotEffectManager.Instance.LevelUp.Level);
		Assert.Equal(200, SlotEffectManager.Instance.LevelUp.Coins);
		Assert.Equal(200 - 10 + 100 + 200, (int)Data.coins);
		Assert.Equal("20", ui.slotBet.betLabel.text);
	}

	[Fact]
	public void TheNextSpinStartsAfterTheLevelUpBannerSoItsWinIsPaid()
	{
		Open();
		// A count of 2 selects the no-line row, so this spin only levels up. The count is then
		// reset to 0 so the next spin gets the 10x row at the new bet of 20.
		Data.slotPlayedCount = 2;
		Data.exp[2] = 95;
		NGUIHost.Click(ui.spinStart);
		RunUntilIdle();
		Assert.Equal(2, Data.level[2]);
		Data.slotPlayedCount = 0;
		Spin();
		// The 200 win is counted only if the spin waited for the level-up banner: 200 - 10 - 20 +
		// 200 level reward + 200 win.
		Assert.Equal(200 - 10 - 20 + 200 + 200, (int)Data.coins);
	}

	[Fact]
	public void PumpkinsFillTheJackpotPointsAndTheJackpotPaysThePool()
	{
		Open();
		// A count of 1 picks the pumpkin row: its 3 jackpot points take 25 to 28, and the pool
		// grows by 1 to 101.
		Data.slotPlayedCount = 1;
		Data.jackpotPoint_3rd = 25;
		Spin();
		Assert.Equal(28, Data.jackpotPoint_3rd);
		Assert.Equal("28", Shown(ui.jackpotcurr));
		Assert.Equal("101", Shown(ui.poolCoins));
		int coins = Data.coins;

		// The second pumpkin spin reaches 31, past the target of 30, so the points reset and the
		// pool of 102 is paid and refilled to 100. Coins change by -10 bet, +50 for the 5x win and
		// +102 pool.
		Data.slotPlayedCount = 1;
		Spin();
		Assert.Equal(0, Data.jackpotPoint_3rd);
		Assert.Equal(100, (int)Data.poolCoins[2]);
		Assert.Equal("0", Shown(ui.jackpotcurr));
		Assert.Equal("100", Shown(ui.poolCoins));
		Assert.Equal(102, SlotEffectManager.Instance.jackpot.Coins);
		Assert.Equal(coins - 10 + 50 + 102, (int)Data.coins);
	}

	[Fact]
	public void CashPrizeOpensOnlyWhileTheReelsAreIdleAndTheShopOpens()
	{
		Open();
		NGUIHost.Click(ui.spinStart);
		EngineHost.Frame();
		// While the reels move, the cash prize window does not open.
		ui.onCashprizeBtnClicked();
		Assert.False(ui.cashprize.gameObject.activeSelf);

		RunUntilIdle();
		// Once the reels are idle, the window opens even with the shop already open.
		ui.OnAddCoinButtonClicked();
		ui.onCashprizeBtnClicked();
		Assert.True(ui.shop.gameObject.activeSelf);
		Assert.True(ui.cashprize.gameObject.activeSelf);
	}

	[Fact]
	public void SavedPrizeCodesShowTheirServerStatesAndTheNewCodesBadge()
	{
		// Three codes are saved under indexed chongzhiCardCodes keys and two under
		// shoppingCardCodes keys. State 0 shows the new badge and copy button, 3 the used mark,
		// and 1, 2 and 4 the invalid mark.
		string[] codes = { "NEW00001", "USED0001", "BAD00001", "ERR00001", "ERR00002" };
		int[] states = { 0, 3, 1, 2, 4 };
		for (int i = 0; i < 5; i++)
			PlayerPrefs.SetString(i < 3 ? "chongzhiCardCodes" + i : "shoppingCardCodes" + (i - 3), codes[i]);
		Open();
		EngineHost.Frames(2);
		// Recharge grid rows come first, then shopping grid rows, matching the order of codes.
		Transform[] grids = ui.cashprize.exchangeCode.chongZhiCardGrid.Concat(ui.cashprize.exchangeCode.shoppingCardGrid).ToArray();
		for (int i = 0; i < 5; i++)
		{
			ExchangeCodeItem row = grids[i].GetComponentInChildren<ExchangeCodeItem>(true);
			Assert.Equal(codes[i], row.label.text);
			Assert.Equal(states[i], row.CodeState);
			Assert.Equal(states[i] == 0, row.newGet.activeSelf && row.copyButton.activeSelf);
			Assert.Equal(states[i] == 3, row.used.activeSelf);
			// state % 3 != 0 holds for 1, 2 and 4, but not for 0 or 3.
			Assert.Equal(states[i] % 3 != 0, row.invalid.activeSelf);
		}
		// Only the first chongzhi prize shows its count badge.
		Assert.True(ui.cashprize.chongzhiPrizes[0].numMixedCount.parent.gameObject.activeSelf);
		Assert.False(ui.cashprize.chongzhiPrizes[1].numMixedCount.parent.gameObject.activeSelf);
		// A new code among the saved ones lights newCodeFalg on the scene's main UI.
		Assert.True(ui.newCodeFalg.activeSelf);
	}

	[Fact]
	public void OpenWindowPausesTheMachine()
	{
		Open();
		// With the shop open, a click on start does nothing: the state stays Ready and no bet is
		// taken.
		Click(ui.transform, "btn_addCoin");
		NGUIHost.Click(ui.spinStart);
		EngineHost.Frame();
		Assert.Equal(SlotState.Ready, SlotManager.currentState);
		Assert.Equal(200, (int)Data.coins);

		Click(ui.shop.transform, "btn_close");
		EngineHost.Frame();
		NGUIHost.Click(ui.spinStart);
		EngineHost.Frame();
		Assert.Equal(SlotState.Moving, SlotManager.currentState);
	}

	[Fact]
	public void TheMachineStaysPausedUnderARewardPopupWhenTheShopBeneathItCloses()
	{
		// The start scene installs the platform's answer handler before any stage opens.
		unityPlatformMessageHandle.InitSelf();
		Open();
		Click(ui.transform, "btn_addCoin");
		// The shop's ad item leads to a RewardMulti popup over the shop.
		Click(ui.shop.pages[0].transform, "ad");
		EngineHost.Frames(2);
		RewardMulti popup = ui.GetComponentInChildren<RewardMulti>();
		// Closing the shop beneath the popup must not resume the machine while the popup is still
		// open.
		Click(ui.shop.transform, "btn_close");
		EngineHost.Frame();
		NGUIHost.Click(ui.spinStart);
		EngineHost.Frame();
		Assert.Equal(SlotState.Ready, SlotManager.currentState);

		// Only once the popup closes as well does start spin.
		popup.OnCloseButtonClicked();
		EngineHost.Frame();
		NGUIHost.Click(ui.spinStart);
		EngineHost.Frame();
		Assert.Equal(SlotState.Moving, SlotManager.currentState);
	}

	[Fact]
	public void HelpTipShowsTheNextLevelsFigures()
	{
		Open();
		Click(ui.transform, "btn_help");
		HelpTip_level tip = ui.slotHelp.GetComponentInChildren<HelpTip_level>();
		// The help tip gives level 2's maximum bet of 100 and its coin reward of 200.
		Assert.Equal("100", Shown(tip.numNextLvlmaxBet));
		Assert.Equal("200", Shown(tip.numNextLvlCoinReward));
	}

	[Fact]
	public void TooFewCoinsOpenTheCoinShopInsteadOfSpinning()
	{
		Open();
		// 5 coins are below the bet of 10, so the click opens the shop and takes nothing.
		Data.coins = 5;
		NGUIHost.Click(ui.spinStart);
		EngineHost.Frame();
		Assert.Equal(SlotState.Ready, SlotManager.currentState);
		Assert.Equal(5, (int)Data.coins);
		Assert.True(ui.shop.gameObject.activeSelf);
	}

	[Fact]
	public void QuittingSavesTheSlotCounts()
	{
		Open();
		Spin();
		// Quitting writes the play counts to PlayerPrefs and the coins to ObscuredPrefs under
		// COINS.
		EngineHost.SendMessageToAll("OnApplicationQuit");
		Assert.Equal(1, PlayerPrefs.GetInt("slotPlayedCount", 0));
		Assert.Equal(10, PlayerPrefs.GetInt("slotTotalCost", 0));
		Assert.Equal(290, ObscuredPrefs.GetInt("COINS", 0));
	}

	[Fact]
	public void MainButtonSavesHero2AndReturnsToTheStartSceneAtTheSlotsPage()
	{
		Open();
		Spin();
		Click(ui.transform, "btn_main");
		EngineHost.Frames(4);
		UIManagerForStartScene start = UIManagerForStartScene.Instance;
		Assert.Equal("290", Shown(start.userCoins));
		Assert.Equal("1", Shown(start.numLv_hero2));
		// The start scene returns centred on the slots page, index 2, and the slots exp is saved
		// as EXP2.
		Assert.Equal(Words.stageDes[2], start.des.text);
		Assert.Equal(10, PlayerPrefs.GetInt("EXP2", 0));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheTalentNoticeClaimsTheFirstUnlockedTalentsGemsOnce()
	{
		Open();
		Data.exp[2] = 95;
		Spin();
		// The level-up unlocks the first talent, and clicking its notice grants 55 gems. A later
		// claim adds nothing, and the claim is saved under foundation on quit.
		Assert.True(ui.foundationMsg.activeSelf);
		NGUIHost.Click(ui.foundationMsg);
		Assert.Equal("55", Shown(ui.gems));
		Assert.False(ui.foundationMsg.activeSelf);
		ui.foundationCtl.claimFoundation();
		Assert.Equal(55, (int)Data.gems);
		EngineHost.SendMessageToAll("OnApplicationQuit");
		Assert.Equal("1000000000", PlayerPrefs.GetString("foundation", ""));
	}

	[Fact]
	public void WithoutACheatRowTheResultIsDrawnFromTheTableAndPaid()
	{
		Open();
		// Past the cheat rows the result is drawn at random, so the expected payout is computed
		// from what landed. The count of leading reels that match the first symbol picks the table
		// row, and row 1 is used when none matches.
		Data.slotPlayedCount = 10;
		Spin();
		int id = sm.slots[0].Data.m_id;
		int same = sm.slots.TakeWhile(s => s.Data.m_id == id).Count();
		TableItemtbl_3rdsolt row = Tabletbl_3rdsolt.Instance().FindItem(id, same) ?? Tabletbl_3rdsolt.Instance().FindItem(1);
		Assert.Equal(200 - 10 + (int)(10 * row.m_result), (int)Data.coins);
		Assert.Equal(11, Data.slotPlayedCount);
	}
}
