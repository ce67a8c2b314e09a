/*
 * Drives the start and loading scenes through clicks, swipes and frames, then checks the save
 * model, PlayerPrefs and the labels shown. LoadStart rebuilds the start scene and stores its
 * UIManagerForStartScene in ui, which Swipe, Click and EnterStage then use, so those helpers need
 * LoadStart first. Swipe centres a page of the ghh scroller, which the scene reacts to as it would
 * to a user swipe. All gathers components of one type from every host object, for counting what
 * exists after a load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Start and loading scenes (issue 6), through the scenes as Scenes builds them.</summary>
public class StartTests : GameTest
{
	UIManagerForStartScene ui;

	DataManager Data { get { return SaveDataManager.Instance._dataManager; } }

	/// <summary>Loads the start scene and runs until the server switches have arrived.</summary>
	UIManagerForStartScene LoadStart()
	{
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		EngineHost.Frames(3);
		ui = UIManagerForStartScene.Instance;
		return ui;
	}

	static List<T> All<T>() where T : Component
	{
		List<T> list = new List<T>();
		foreach (GameObject go in EngineHost.AllObjects)
			list.AddRange(go.GetComponents<T>());
		return list;
	}

	void Swipe(int page)
	{
		// Pages are named stage1 to stage3, so page is 1-based while stagePageIdx is 0-based.
		ui.ghh.GetComponent<UICenterOnChild>().CenterOn(ui.ghh.transform.Find("stage" + page));
	}

	static void Click(Transform parent, string name)
	{
		NGUIHost.Click(parent.Find(name).gameObject);
	}

	/// <summary>Presses start; the first press shows the gift pack (PopGift is on), whose close enters the stage.</summary>
	void EnterStage(int page)
	{
		Swipe(page);
		NGUIHost.Click(ui.startBtn);
		Click(ui.libao_1RMB.transform, "btn_close");
		// One frame lets the change to the loading scene begin.
		EngineHost.Frame();
	}

	[Fact]
	public void StartSceneShowsCoinsGemsLevelsAndPools()
	{
		PlayerPrefs.SetInt("COINS", 345);
		PlayerPrefs.SetInt("GEMS", 77);
		LoadStart();

		Assert.Equal("345", Shown(ui.userCoins));
		Assert.Equal("77", Shown(ui.userGems));
		Assert.Equal("300", Shown(ui.poolcoins0));
		Assert.Equal("1500", Shown(ui.poolcoins1));
		Assert.Equal("1", Shown(ui.numLv_hero2));
	}

	[Fact]
	public void OfflineTimeRecoversCoinsInWholePeriodsOnFirstEntry()
	{
		PlayerPrefs.SetInt("COINS", 10);
		// COINDATE is stored as ticks. 650 s ago gives 10 whole 60 s periods with 50 s left over,
		// under the 30-coin cap.
		PlayerPrefs.SetString("COINDATE", DateTime.Now.AddSeconds(-650).Ticks.ToString());
		LoadStart();

		// tbl_OtherSetting: 1 coin per 60 s, up to 30: 10 whole periods.
		Assert.Equal(20, (int)Data.coins);
		Assert.Equal("20", Shown(ui.userCoins));
	}

	[Fact]
	public void AClockBehindTheLastCoinTickTakesNoCoinsOnFirstEntry()
	{
		PlayerPrefs.SetInt("COINS", 10);
		// A last tick in the future gives a negative interval, which adds nothing rather than
		// taking coins away.
		PlayerPrefs.SetString("COINDATE", DateTime.Now.AddSeconds(650).Ticks.ToString());
		LoadStart();

		Assert.Equal(10, (int)Data.coins);
		Assert.Equal("10", Shown(ui.userCoins));
	}

	[Fact]
	public void TheCentredPageIsDescribedAtBoot()
	{
		LoadStart();
		Assert.Equal("stage1", ui.ghh.GetComponent<UICenterOnChild>().centeredObject.name);
		Assert.Equal(Words.stageDes[0], ui.des.text);
	}

	[Fact]
	public void SwipingChangesPageDescriptionAndWhetherStartIsLive()
	{
		LoadStart();
		Swipe(2);

		Assert.Equal(1, ui.stagePageIdx);
		Assert.Equal(Words.stageDes[1], ui.des.text);
		Assert.True(ui.page[1].activeSelf);
		Assert.False(ui.page[0].activeSelf);
		// Page 2 is locked on a fresh save, so the start button stops pulsing and turns grey.
		Assert.False(ui.startBtn.GetComponent<TweenScale>().enabled);
		Assert.Equal(Color.gray, ui.startBtn.GetComponent<UISprite>().color);

		Swipe(1);
		Assert.Equal(Words.stageDes[0], ui.des.text);
		Assert.True(ui.startBtn.GetComponent<TweenScale>().enabled);
		Assert.Equal(Color.white, ui.startBtn.GetComponent<UISprite>().color);
	}

	[Fact]
	public void LockedStageUnlocksWhenCoinsAllow()
	{
		// With 600 coins the start screen opens on the second page (index 1), and after 1 s that
		// stage unlocks without a click and is saved as StageLockInfo1.
		PlayerPrefs.SetInt("COINS", 600);
		LoadStart();
		Assert.Equal(1, ui.stagePageIdx);

		EngineHost.RunSeconds(1.1f);

		Assert.Equal(1, Data.stageLockInfos[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("StageLockInfo1", 0));
		Assert.True(ui.stagesNormal[1].activeSelf);
		Assert.True(ui.startBtn.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void UnlockIsRefusedWithTheReasonWhenShortOfCoins()
	{
		LoadStart();
		Swipe(2);
		// Clicking the lock with 200 coins shows the stage's lock reason after the same 1 s delay
		// and leaves the stage locked.
		NGUIHost.Click(ui.stagesLocked[1]);
		EngineHost.RunSeconds(1.1f);

		Assert.Equal(Words.stageLockInfo[1], Tooltip.Instance.content.text);
		Assert.Equal(0, Data.stageLockInfos[1]);
	}

	[Fact]
	public void EnteringStageOneGoesThroughLoadingToMainWithItsHero()
	{
		LoadStart();
		EnterStage(1);

		loadingScene loading = EngineHost.FindObject("loading").GetComponent<loadingScene>();
		// The loading scene shows a tip before moving on.
		Assert.NotEqual("", loading.Tips.text);
		EngineHost.Frames(3);

		// Stage one picks the Apple hero, which gameManager holds as index 0.
		Assert.Equal(HeroType.Apple, Data.curChooseHero);
		Assert.Equal(0, gameManager.Instance._hero);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void EnteringStageThreeGoesToSlots()
	{
		LoadStart();
		EnterStage(3);
		EngineHost.Frames(3);

		Assert.Equal(HeroType.Slots, Data.curChooseHero);
		// getGotoSceneName gives the slots scene for the Slots hero.
		Assert.Equal("slots", Data.getGotoSceneName());
		Assert.NotNull(UIManager.Instance);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DailySignInGrantsTheDaysRewardOnceADay()
	{
		LoadStart();
		Assert.True(ui.sign.gameObject.activeSelf);

		NGUIHost.Click(ui.sign.btnSign.gameObject);
		// The second click grants nothing more: 200 + 100 = 300, and the counter is 1.
		NGUIHost.Click(ui.sign.btnSign.gameObject);

		// tbl_sign day 1: 100 coins.
		Assert.Equal(300, (int)Data.coins);
		Assert.Equal(1, Data.signedConuter);
		Assert.Equal(1, PlayerPrefs.GetInt("todaySigned", 0));
		Assert.Equal("300", Shown(ui.userCoins));
	}

	[Fact]
	public void SignInAtAMilestoneAlsoGrantsTheTotalRewardOnce()
	{
		PlayerPrefs.SetInt("signedDays", 2);
		LoadStart();
		NGUIHost.Click(ui.sign.btnSign.gameObject);

		// tbl_sign day 3: 200 coins, and 500 coins for 3 days in total.
		Assert.Equal(200 + 200 + 500, (int)Data.coins);
		// Day 3 is also a total-sign milestone, so totalSignedReward marks that reward as claimed.
		Assert.Equal(1, Data.totalSignedReward);
	}

	[Fact]
	public void MusicAndSoundSwitchesAreKeptAcrossStarts()
	{
		LoadStart();
		Click(ui.soundSetting.transform, "btn_music");
		Click(ui.soundSetting.transform, "btn_sound");
		Assert.True(ui.soundSetting.musicOff.activeSelf);

		// Reset starts a new host on the same save folder, so only what was saved survives.
		EngineHost.Reset(dataPath);
		LoadStart();

		Assert.Equal(0, Data.music);
		Assert.Equal(0, Data.sound);
		Assert.True(ui.soundSetting.musicOff.activeSelf);
		Assert.True(ui.soundSetting.soundOff.activeSelf);
	}

	[Fact]
	public void RewardPopupCreditsWhatItShowsAndClosesItself()
	{
		LoadStart();
		int gems = Data.gems, keys = Data.key1;
		// MultiReward credits the items when it opens, before any close click.
		RewardMulti popup = ui.MultiReward(new List<RewardInfo> {
			new RewardInfo { type = RewardMulti.GemId, count = 10 },
			new RewardInfo { type = (int)EItemSpVaule.Key1, count = 2 } });

		Assert.Equal(gems + 10, (int)Data.gems);
		Assert.Equal(keys + 2, (int)Data.key1);
		Assert.Equal((gems + 10).ToString(), Shown(ui.userGems));
		Assert.Equal("x10", popup.grid.transform.GetChild(0).Find("num").GetComponent<UILabel>().text);

		popup.OnCloseButtonClicked();
		EngineHost.Frame();
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(popup == null);
	}

	[Fact]
	public void ReturningFromAStageShowsTheUpdatedFigures()
	{
		LoadStart();
		EnterStage(1);
		EngineHost.Frames(3);
		// Coins added during the stage must show on return: 200 + 250 = 450.
		Data.UpdateCoinNum(250);

		gameManager.Instance.SwitchScene();
		EngineHost.Frames(4);

		ui = UIManagerForStartScene.Instance;
		Assert.Equal("450", Shown(ui.userCoins));
		Assert.Equal(0, Data.LastSceneIndex);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void IntroCameraTurnsOverTheBoardThenTheFirstEntryTeachingShowsTheGame()
	{
		LoadStart();
		EnterStage(1);
		EngineHost.Frames(3);
		Assert.False(UIManagerForMainScene.Instance.gameScreen.gameObject.activeSelf);

		// In 4.6 s the intro camera finishes and removes itself, and the first-entry teaching view
		// opens; the game screen stays hidden until that view is clicked.
		EngineHost.RunSeconds(4.6f);
		Assert.Empty(All<StartCamera>());
		Assert.True(TeachManager.Instance.view.gameObject.activeSelf);

		NGUIHost.Click(TeachManager.Instance.view.gameObject);
		Assert.True(UIManagerForMainScene.Instance.gameScreen.gameObject.activeSelf);
		Assert.True(TeachManager.Instance.IsViewTeachFinished(TeachType_View.FirstEnter));
	}

	[Fact]
	public void SwitchControlKeepsItsFirstInstanceAcrossStarts()
	{
		LoadStart();
		SwitchControl first = SwitchControl.Instance;
		// Reloading start keeps the first SwitchControl, and only one copy remains.
		EngineHost.LoadSceneNow("start");
		EngineHost.Frame();

		Assert.Same(first, SwitchControl.Instance);
		Assert.Single(All<SwitchControl>());
	}

	[Fact]
	public void StageTwoButtonHidesAfterLeavingWhenCoinsAreShort()
	{
		LoadStart();
		EnterStage(1);
		EngineHost.Frames(3);
		Button500 button = All<Button500>()[0];

		// EndLeave with the starting 200 coins hides the button.
		button.EndLeave();

		Assert.False(button.gameObject.activeSelf);
	}
}
