/*
 * Exercises the main scene's windows through the engine host. LoadMain marks the first-enter
 * lesson as seen, optionally fixes today's missions, loads start then main, waits out the
 * four-second camera turn and stores the UI manager and DataManager in fields the tests use.
 * Paused reads the map's shake animator speed, which the checked windows set to 0 while open and
 * back when the last one closes. Popup finds the reward window, and ClosePopup closes it and runs
 * 30 frames so the close finishes. Windows that arrive together are queued and shown one at a
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main scene's interface (shop, chests, collection, missions, wheels, window queue) as Scenes builds it.</summary>
public class MainUITests : GameTest
{
	/// <summary>
	/// Both fields are null until LoadMain sets them.
	/// </summary>
	UIManagerForMainScene ui;
	DataManager dm;

	/// <summary>
	/// A player past the first-enter lesson goes from the start scene to main; the intro camera turns for 4 s.
	/// With setMissions, it is the same day as the save, whose missions (fruit machine, combos, monsters) no test here counts.
	/// </summary>
	void LoadMain(bool setMissions = true)
	{
		// Marking the lesson as seen means no lesson view has to be clicked.
		PlayerPrefs.SetInt("TeachView_" + TeachType_View.FirstEnter, 1);
		if (setMissions)
		{
			PlayerPrefs.SetString("DATE", System.DateTime.Now.Day.ToString());
			PlayerPrefs.SetString("dailyMissionIDs", "1|7|5");
		}
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		EngineHost.LoadSceneNow("main");
		// 4.5 s covers the four-second intro turn with half a second of margin.
		EngineHost.RunSeconds(4.5f);
		ui = UIManagerForMainScene.Instance;
		dm = gameManager.Instance._dataManager;
	}

	bool Paused { get { return mapManager.Instance._shakeAnim.speed == 0; } }

	RewardMulti Popup()
	{
		// Returns null when no reward window is open, which Assert.NotNull checks.
		return ui.GetComponentsInChildren<RewardMulti>().FirstOrDefault();
	}

	void NoErrors()
	{
		// Comparing against an empty array makes a failure list every exception message.
		Assert.Equal(new string[0], EngineHost.Exceptions.Select(e => e.Message).ToArray());
	}

	void ClosePopup()
	{
		// Throws if no reward window is open, because Popup returned null.
		Popup().OnCloseButtonClicked();
		EngineHost.Frames(30);
	}

	/// <summary>
	/// A launch hides the menu bars, so within two seconds the left bar sits at x -300. ShowLeftBar
	/// brings it back to x 0 within two seconds.
	/// </summary>
	[Fact]
	public void TheMenuBarsHideOnALaunchAndTheLeftBarShowsAgain()
	{
		LoadMain();
		Transform leftBar = ui.lBarArrow.parent;
		EasyTouch.HostTouchDown(Vector2.zero);
		EngineHost.Frame();
		EasyTouch.HostTouchUp(Vector2.zero);
		EngineHost.RunSeconds(2f);
		Assert.Equal(-300f, leftBar.localPosition.x);

		ui.ShowLeftBar();
		EngineHost.RunSeconds(2f);
		Assert.Equal(0f, leftBar.localPosition.x);
		NoErrors();
	}

	/// <summary>
	/// The add-coin button opens the shop on page 0 and pauses the table. Buying the first prop
	/// with exactly its price leaves 0 gems and adds its num skill1 uses. A second click, now short
	/// of gems, buys nothing and switches to the gem page, and closing the shop unpauses the table.
	/// </summary>
	[Fact]
	public void ShopOpensOnItsPagesAndBuysWithGems()
	{
		LoadMain();
		NGUIHost.Click(ui.btn_addCoin);
		Assert.True(ui.shop.pages[0].activeSelf && !ui.shop.pages[1].activeSelf && !ui.shop.pages[2].activeSelf);
		Assert.True(Paused);
		ui.ShowPropShop();
		Assert.True(ui.shop.pages[2].activeSelf && !ui.shop.pages[0].activeSelf);

		ShopBaseData.ShopUnit wall = gameManager.Instance._bdm._shopBaseData.itemList[0];
		dm.gems = wall.price;
		int skill1 = dm.skill1Num;
		NGUIHost.Click(ui.shop.itemButtons[0]);
		Assert.Equal(0, (int)dm.gems);
		Assert.Equal(skill1 + wall.num, (int)dm.skill1Num);

		// Short of gems: nothing bought, the gem page shows.
		NGUIHost.Click(ui.shop.itemButtons[0]);
		Assert.Equal(skill1 + wall.num, (int)dm.skill1Num);
		Assert.True(ui.shop.pages[1].activeSelf && !ui.shop.pages[2].activeSelf);

		NGUIHost.Click(ui.shop.transform.Find("btn_close").gameObject);
		EngineHost.Frames(30);
		Assert.False(Paused);
		NoErrors();
	}

	/// <summary>
	/// A gem pack click alone adds nothing. Only the platform's PayFor on the last order adds the
	/// pack's num gems.
	/// </summary>
	[Fact]
	public void ShopGemPacksAreBoughtOnlyWhenPaid()
	{
		LoadMain();
		ui.ShowGemShop();
		int gems = dm.gems;
		NGUIHost.Click(ui.shop.gemButtons[0]);
		EngineHost.Frames(10);
		Assert.Equal(gems, (int)dm.gems);
		NGUIHost.Click(ui.shop.gemButtons[0]);
		com.socogame.platform.Platform.PayFor(com.socogame.platform.Platform.LastOrder);
		EngineHost.Frames(10);
		Assert.Equal(gems + gameManager.Instance._bdm._shopBaseData.gemList[0].num, (int)dm.gems);
		NoErrors();
	}

	/// <summary>
	/// The ad reward pays adCoins at once, counts one daily shop ad and opens a reward window.
	/// Closing that window leaves the table paused because the shop is still open.
	/// </summary>
	[Fact]
	public void ShopAdRewardPaysThroughThePopup()
	{
		LoadMain();
		ui.ShowCoinShop();
		int coins = dm.coins;
		ui.shop.OnCoinADClicked();
		EngineHost.Frames(10);
		Assert.Equal(coins + ui.shop.adCoins, (int)dm.coins);
		Assert.Equal(1, dm.dailyADRewardNum_shop);
		ClosePopup();
		Assert.True(Paused);
		NoErrors();
	}

	/// <summary>
	/// With one key buy left today, two clicks give only one key and leave the counter at 0.
	/// </summary>
	[Fact]
	public void ShopKeysStopAtTheDailyLimit()
	{
		LoadMain();
		ui.ShowCoinShop();
		dm.gems = 1000;
		dm.dailyBuyKeyCnt_shopKey = 1;
		int keys = dm.key1;
		NGUIHost.Click(ui.shop.coinButtons[3]);
		NGUIHost.Click(ui.shop.coinButtons[3]);
		Assert.Equal(keys + 1, (int)dm.key1);
		Assert.Equal(0, dm.dailyBuyKeyCnt_shopKey);
		NoErrors();
	}

	/// <summary>
	/// With two common chests and one key, unlocking spends the key, leaves one chest and shows the
	/// reward window after 2.1 s. The second unlock, with no key, costs keyPrice gems; the result
	/// may be up to three higher, allowing gems in the reward. Closing the chest window unpauses
	/// the table.
	/// </summary>
	[Fact]
	public void ChestOpensWithAKeyOrGemsAndPaysThroughThePopup()
	{
		LoadMain();
		dm.updateChestNum(EItemSpVaule.box_common_num, 2);
		dm.key1 = 1;
		dm.key2 = 0;
		NGUIHost.Click(ui.numChest.parent.parent.Find("btn_chest").gameObject);
		EngineHost.Frames(2);
		Assert.True(ui.box.gameObject.activeSelf);
		int coins = dm.coins;
		// A hero table with more rows than there are heroes: every row is rolled.
		gameManager.Instance._bdm._chestBaseData.getChestBaseUnit((int)EItemSpVaule.box_common_num).itemData[0].Add(new[] { 1, 1000, 1000, 10000 });

		NGUIHost.Click(ui.box.unlockBtnList[0]);
		EngineHost.RunSeconds(2.1f);
		Assert.NotNull(Popup());
		Assert.Equal(0, (int)dm.key1);
		Assert.Equal(1, dm.chestNum(EItemSpVaule.box_common_num));
		// The payout must exceed 1000 coins.
		Assert.True(dm.coins > coins + 1000);
		ClosePopup();

		int price = gameManager.Instance._bdm._itemBaseData.keyPrice;
		dm.gems = 100;
		NGUIHost.Click(ui.box.unlockBtnList[0]);
		EngineHost.RunSeconds(2.1f);
		Assert.NotNull(Popup());
		Assert.InRange((int)dm.gems, 100 - price, 100 - price + 3);
		Assert.Equal(0, dm.chestNum(EItemSpVaule.box_common_num));
		ClosePopup();

		NGUIHost.Click(ui.box.transform.Find("btn_close").gameObject);
		EngineHost.Frames(30);
		Assert.False(Paused);
		NoErrors();
	}

	/// <summary>
	/// Without keys or gems, unlocking opens the shop on its gem page and leaves the chest
	/// unopened.
	/// </summary>
	[Fact]
	public void AChestTooDearOpensTheGemShop()
	{
		LoadMain();
		dm.updateChestNum(EItemSpVaule.box_common_num, 1);
		dm.key1 = 0;
		dm.key2 = 0;
		dm.gems = 0;
		ui.box.gameObject.SetActive(true);
		EngineHost.Frames(2);
		NGUIHost.Click(ui.box.unlockBtnList[0]);
		Assert.True(ui.shop.gameObject.activeSelf && ui.shop.pages[1].activeSelf);
		Assert.Equal(1, dm.chestNum(EItemSpVaule.box_common_num));
		NoErrors();
	}

	/// <summary>
	/// One piece of every btnCollectionItem1 slot plus a second one for slot 0 is given through a
	/// reward window, making suit 0 mixable. Mixing sets Hero0Suit[0] and takes one piece per slot,
	/// so slot 0 keeps its extra piece. Selling that piece pays its sellvalue. The table stays
	/// paused until the collection screen is closed.
	/// </summary>
	[Fact]
	public void SuitPiecesCollectAFullSuitMixesAndAPieceSells()
	{
		LoadMain();
		CollectionSuitManager csm = ui.collectionScreenMgr.collectionSuitManager;
		List<RewardInfo> pieces = new List<RewardInfo>();
		foreach (CollectionItem item in csm.btnCollectionItem1.Concat(new[] { csm.btnCollectionItem1[0] }))
		{
			RewardInfo info = new RewardInfo { type = item.Id, count = 1 };
			// Each piece is turned with ToSuitIdx before it is given, as in
			// ASuitPieceInARewardShowsTheSuitsIcon.
			info.ToSuitIdx();
			pieces.Add(info);
		}
		ui.MultiReward(pieces, false, true);
		ClosePopup();
		Assert.True(csm.Mixable(0));

		NGUIHost.Click(ui.btnCollection);
		EngineHost.Frames(2);
		csm.MixButtonPressed();
		Assert.Equal(1, dm.Hero0Suit[0]);
		Assert.Equal(1, csm.btnCollectionItem1[0].Count);
		Assert.Equal(0, csm.btnCollectionItem1[1].Count);
		Assert.False(csm.Mixable(0));

		CollectionItem piece = csm.btnCollectionItem1[0];
		NGUIHost.Click(piece.gameObject);
		int coins = dm.coins;
		csm.collectionInfo_sell.SellButton2Pressed();
		Assert.Equal(coins + piece._data.sellvalue, (int)dm.coins);
		Assert.Equal(0, piece.Count);
		ClosePopup();
		Assert.True(Paused);
		NGUIHost.Click(ui.collectionScreenMgr.transform.Find("btn_close").gameObject);
		EngineHost.Frames(30);
		Assert.False(Paused);
		NoErrors();
	}

	/// <summary>
	/// After slot 0's only piece is sold, mixing shows the not-enough-suit tip and leaves
	/// Hero0Suit[0] at 0.
	/// </summary>
	[Fact]
	public void SellingTheOnlyPieceOfASlotLeavesTheSuitUnmixable()
	{
		LoadMain();
		CollectionSuitManager csm = ui.collectionScreenMgr.collectionSuitManager;
		foreach (CollectionItem item in csm.btnCollectionItem1)
			csm.AddSuit(item._data);
		NGUIHost.Click(ui.btnCollection);
		EngineHost.Frames(2);
		NGUIHost.Click(csm.btnCollectionItem1[0].gameObject);
		csm.collectionInfo_sell.SellButton2Pressed();
		ClosePopup();
		csm.MixButtonPressed();
		Assert.Equal(Words.NotEnoughSuit, Tooltip.Instance.content.text);
		Assert.Equal(0, dm.Hero0Suit[0]);
		NoErrors();
	}

	/// <summary>
	/// A piece of suit 15 in a reward shows that suit's icon with the count x1.
	/// </summary>
	[Fact]
	public void ASuitPieceInARewardShowsTheSuitsIcon()
	{
		LoadMain();
		SuitBaseData.SuitUnit suit = gameManager.Instance._bdm._suitBaseData.getById(15);
		RewardInfo info = new RewardInfo { type = suit.id, count = 1 };
		info.ToSuitIdx();
		ui.MultiReward(new List<RewardInfo> { info }, false, true);
		Transform shown = Popup().grid.transform.GetChild(0);
		Assert.Equal(suit.icon, shown.Find("icon").GetComponent<UISprite>().spriteName);
		Assert.Equal("x1", shown.Find("num").GetComponent<UILabel>().text);
		NoErrors();
	}

	/// <summary>
	/// After monster type 1002 is met, monsterList[1] shows its target and monsterList[21] shows
	/// only its shadow. Centring on entry 1 puts its name in the label.
	/// </summary>
	[Fact]
	public void MonsterCollectionShowsWhatWasMet()
	{
		LoadMain();
		CollectionMonsterManager cmm = ui.collectionScreenMgr.collectionMonsterManager;
		dm.SetMonsterSpawned((MonsterType)1002);
		NGUIHost.Click(ui.btnCollection);
		EngineHost.Frames(2);
		Assert.True(cmm.monsterList[1].target.activeSelf);
		Assert.True(cmm.monsterList[21].shadow.activeSelf && !cmm.monsterList[21].target.activeSelf);
		cmm.suitGrid.CenterOn(cmm.monsterList[1].transform);
		Assert.Equal(cmm.monsterList[1].Name, cmm.labName.text);
		NoErrors();
	}

	/// <summary>
	/// Opening an egg pauses the table. Closing it adds exactly one piece across all four
	/// collection lists, counts one daily egg and unpauses.
	/// </summary>
	[Fact]
	public void AnEggOpensIntoASuitPieceOfTheCollection()
	{
		LoadMain();
		CollectionSuitManager csm = ui.collectionScreenMgr.collectionSuitManager;
		ui.OpenEgg(gameManager.Instance._itemManager.Spawn((int)EItemSpVaule.Egg1, Vector3.zero).GetComponent<ItemUnit>());
		EngineHost.Frames(3);
		OpenEgg egg = ui.GetComponentsInChildren<OpenEgg>().Single();
		Assert.True(Paused);
		egg.Close();
		EngineHost.Frames(30);
		Assert.False(egg.gameObject.activeSelf);
		Assert.Equal(1, csm.btnCollectionItem1.Concat(csm.btnCollectionItem2).Concat(csm.btnCollectionItem1_onion).Concat(csm.btnCollectionItem2_onion).Sum(i => i.Count));
		Assert.Equal(1, dm.dailyGetEggs);
		Assert.False(Paused);
		NoErrors();
	}

	/// <summary>What DataManager's daily counters do for a mission type.</summary>
	void Count(DailyMissionBaseData.DailyMissionType type, int n)
	{
		// Fruit machine progress can only be counted one draw at a time, hence the loop. Any other
		// type raises dailyLevelUp and asks the UI to check that mission.
		switch (type)
		{
			case DailyMissionBaseData.DailyMissionType.COIN: dm.updateDailyCoinNum(n); break;
			case DailyMissionBaseData.DailyMissionType.GEM: dm.updateDailyGemNum(n); break;
			case DailyMissionBaseData.DailyMissionType.EGG: dm.updateDailyEggNum(n); break;
			case DailyMissionBaseData.DailyMissionType.MONSTER: dm.updateDailyKillMonsterNum(n); break;
			case DailyMissionBaseData.DailyMissionType.BAOXIANG: dm.updateDailyGetBaoXiangNum(n); break;
			case DailyMissionBaseData.DailyMissionType.OPEN_BAOXIANG: dm.updateDailyOpenBaoXiangNum(n); break;
			case DailyMissionBaseData.DailyMissionType.COMBO: dm.updateDailyGetComboNum(n); break;
			case DailyMissionBaseData.DailyMissionType.FRUITMACHINE: for (int i = 0; i < n; i++) dm.UpdateTodayLaBaNum(); break;
			default: dm.dailyLevelUp += n; ui.CheckDailyMission(type); break;
		}
	}

	/// <summary>
	/// Missions are drawn fresh, and each of the three must be the current one at level i. need is
	/// target minus progress: with a target of 5 and progress 1, need is 4, so three counts leave
	/// the mission current and the fourth completes it. A need of 1 or less skips the first step.
	/// </summary>
	[Fact]
	public void DailyMissionsDrawCountAndPay()
	{
		LoadMain(false);
		dailyMissionScreenManager missions = ui.dailyMissionMgr;
		Assert.Equal(3, missions.UnFinishedMissionNum());
		for (int i = 0; i < 3; i++)
		{
			DailyMissionBaseData.DailyMissionUnit m = missions.currMission;
			Assert.Equal(i, m.level);
			int need = m.num[0][m.level] - missions.CollectionData(m.type);
			if (need > 1)
			{
				Count(m.type, need - 1);
				Assert.Same(m, missions.currMission);
			}
			Count(m.type, 1);
			EngineHost.Frames(5);
			Assert.True(Popup().missionTitle.activeSelf);
			// The text is questdes[0], then the target, then questdes[1].
			Assert.Equal(m.questdes[0] + m.num[0][m.level] + m.questdes[1], Popup().missionInfo.text);
			ClosePopup();
		}
		Assert.True(missions.bMissionCompleted);
		Assert.False(ui._missionProgressShow.gameObject.activeSelf);
		Assert.False(ui._missionNumShow.gameObject.activeSelf);
		Assert.False(Paused);
		NoErrors();
	}

	/// <summary>
	/// The first mission is completed and saved on quit. Loading on the same day keeps the drawn
	/// ids, with two missions left and the level-1 mission current.
	/// </summary>
	[Fact]
	public void ARestartTheSameDayKeepsTodaysMissions()
	{
		LoadMain(false);
		DailyMissionBaseData.DailyMissionUnit first = ui.dailyMissionMgr.currMission;
		Count(first.type, first.num[0][0]);
		EngineHost.Frames(5);
		string ids = dm.dailyMissionIDs;
		EngineHost.SendMessageToAll("OnApplicationQuit");

		EngineHost.Reset(dataPath);
		LoadMain(false);
		Assert.Equal(ids, dm.dailyMissionIDs);
		Assert.Equal(2, ui.dailyMissionMgr.UnFinishedMissionNum());
		Assert.Equal(1, ui.dailyMissionMgr.currMission.level);
		NoErrors();
	}

	/// <summary>
	/// The again button costs the SpinAgain price, which is exactly the gems given. Taking the
	/// result closes the wheel and opens a reward window, and closing that window unpauses the
	/// table.
	/// </summary>
	[Fact]
	public void ItemWheelSpinsPaysAndSpinsAgainForGems()
	{
		LoadMain();
		int price = gameManager.Instance._bdm._otherBaseData.SpinAgain;
		dm.gems = price;
		ui.spin.AddItem(TurnplateType.Item);
		EngineHost.Frames(3);
		Turnplate_item wheel = ui.spin.turnplate_item;
		Assert.True(wheel.gameObject.activeInHierarchy);
		Assert.True(Paused);

		NGUIHost.Click(wheel.btn1st.gameObject);
		EngineHost.RunSeconds(7);
		Assert.True(wheel.button2nd.activeSelf);
		NGUIHost.Click(wheel.btn2ndAgain.gameObject);
		Assert.Equal(0, (int)dm.gems);
		EngineHost.RunSeconds(7);
		NGUIHost.Click(wheel.btn2ndGet.gameObject);
		Assert.False(ui.spin.gameObject.activeSelf);
		Assert.NotNull(Popup());
		ClosePopup();
		Assert.False(Paused);
		NoErrors();
	}

	/// <summary>
	/// A second spin without gems opens the gem shop while the wheel keeps its second-step buttons.
	/// The egg queued behind the wheel stays hidden after the shop closes, and shows only once the
	/// wheel is finished and its reward window closed.
	/// </summary>
	[Fact]
	public void AWheelSpinShortOfGemsOpensTheGemShopAndAQueuedEggWaitsForTheWheel()
	{
		LoadMain();
		dm.gems = 0;
		ui.spin.AddItem(TurnplateType.Item);
		EngineHost.Frames(3);
		ui.OpenEgg(gameManager.Instance._itemManager.Spawn((int)EItemSpVaule.Egg1, Vector3.zero).GetComponent<ItemUnit>());
		ui.spin.turnplate_item.FirstStartBtnPressed();
		EngineHost.RunSeconds(7);
		ui.spin.turnplate_item.SecondStartBtnPressed();
		Assert.True(ui.shop.gameObject.activeSelf && ui.shop.pages[1].activeSelf);
		Assert.True(ui.spin.turnplate_item.button2nd.activeSelf);
		NGUIHost.Click(ui.shop.transform.Find("btn_close").gameObject);
		EngineHost.Frames(30);
		Assert.Empty(ui.GetComponentsInChildren<OpenEgg>());

		ui.spin.turnplate_item.SecondGetPressed();
		ClosePopup();
		Assert.Single(ui.GetComponentsInChildren<OpenEgg>());
		NoErrors();
	}

	/// <summary>
	/// A wheel queued while the shop opens stays hidden. Closing the shop shows it, and the table
	/// stays paused.
	/// </summary>
	[Fact]
	public void APopupWaitingToShowWhenTheShopOpensShowsOnceTheShopCloses()
	{
		LoadMain();
		ui.spin.AddItem(TurnplateType.Item);
		NGUIHost.Click(ui.btn_addCoin);
		EngineHost.RunSeconds(0.1f);
		Assert.False(ui.spin.gameObject.activeSelf);
		NGUIHost.Click(ui.shop.transform.Find("btn_close").gameObject);
		EngineHost.Frames(3);
		Assert.True(ui.spin.turnplate_item.gameObject.activeInHierarchy);
		Assert.True(Paused);
		NoErrors();
	}

	[Fact]
	public void GemWheelSpinsPaysAndSpinsAgainForGems()
	{
		LoadMain();
		int price = gameManager.Instance._bdm._otherBaseData.SpinAgain;
		dm.gems = price;
		ui.spin.AddItem(TurnplateType.Gem);
		EngineHost.Frames(3);
		Turnplate_gem wheel = ui.spin.turnplate_gem;
		Assert.True(wheel.gameObject.activeInHierarchy);

		wheel.FirstStartBtnPressed();
		EngineHost.RunSeconds(7);
		Assert.True(wheel.button2nd.activeSelf);
		wheel.SecondStartBtnPressed();
		Assert.Equal(0, (int)dm.gems);
		EngineHost.RunSeconds(7);
		// The two spins must land on different results.
		Assert.NotEqual(wheel.result1.spriteName, wheel.result2.spriteName);
		wheel.SecondGetPressed();
		Assert.False(ui.spin.gameObject.activeSelf);
		Assert.NotNull(Popup());
		ClosePopup();
		Assert.False(Paused);
		NoErrors();
	}

	/// <summary>
	/// Raising exp to level 3's score queues two level-up windows ahead of the wheel. Each close
	/// pays that level's reward from the level table as spawned items and shows the next window.
	/// The wheel comes last, and after it no queued window is left and the table unpauses.
	/// </summary>
	[Fact]
	public void WindowsQueueOneAtATimeAndTheTableResumesAfterTheLast()
	{
		LoadMain();
		dm.UpdateEXP(gameManager.Instance._bdm._levelBaseData.GetScore(3) - dm.exp[0], 0);
		ui.spin.AddItem(TurnplateType.Item);
		EngineHost.Frames(3);
		Assert.True(ui.lvlUp.gameObject.activeSelf);
		Assert.Equal("2", ui.lvlUp.levelLabel.text);
		Assert.False(ui.spin.gameObject.activeSelf);
		Assert.True(ui.HasOrderlyWindowToShow());
		int items = SpawnManager.Instance.SpawnedElements().Values.Sum(l => l.Count);

		ui.lvlUp.Close();
		EngineHost.RunSeconds(3);
		LevelBaseData levels = gameManager.Instance._bdm._levelBaseData;
		Assert.Equal(items + levels.GetReward(1, 0)[0][1], SpawnManager.Instance.SpawnedElements().Values.Sum(l => l.Count));
		Assert.Equal("3", ui.lvlUp.levelLabel.text);
		Assert.True(ui.lvlUp.gameObject.activeSelf && !ui.spin.gameObject.activeSelf);
		Assert.True(Paused);

		items = SpawnManager.Instance.SpawnedElements().Values.Sum(l => l.Count);
		ui.lvlUp.Close();
		EngineHost.RunSeconds(3);
		Assert.Equal(items + levels.GetReward(2, 0)[0][1], SpawnManager.Instance.SpawnedElements().Values.Sum(l => l.Count));
		EngineHost.Frames(3);
		Assert.False(ui.lvlUp.gameObject.activeSelf);
		Assert.True(ui.spin.turnplate_item.gameObject.activeInHierarchy);
		Assert.True(Paused);

		ui.spin.turnplate_item.FirstStartBtnPressed();
		EngineHost.RunSeconds(7);
		ui.spin.turnplate_item.SecondGetPressed();
		ClosePopup();
		Assert.False(ui.HasOrderlyWindowToShow());
		Assert.False(Paused);
		NoErrors();
	}

	/// <summary>
	/// With 1000 coins the stage button shows. Confirming its tooltip returns to the start scene
	/// within 120 frames.
	/// </summary>
	[Fact]
	public void TheStageButtonGoesBackToTheStartScene()
	{
		LoadMain();
		dm.coins = 1000;
		ui.UpdateTransStageButton();
		Assert.True(ui.transStageBtn.gameObject.activeSelf);
		ui.OnTransStageBtnClicked();
		NGUIHost.Click(Tooltip.Instance.button);
		EngineHost.Frames(120);
		Assert.True(UIManagerForMainScene.Instance == null);
		Assert.NotNull(UIManagerForStartScene.Instance);
		NoErrors();
	}

	/// <summary>
	/// The talent notice stays hidden until exp reaches level 2's score.
	/// </summary>
	[Fact]
	public void TheTalentNoticeShowsOnceATalentsLevelIsReached()
	{
		LoadMain();
		Assert.False(ui.foundationMsg.activeSelf);
		dm.UpdateEXP(gameManager.Instance._bdm._levelBaseData.GetScore(2) - dm.exp[0], 0);
		Assert.True(ui.foundationMsg.activeSelf);
		NoErrors();
	}
}
