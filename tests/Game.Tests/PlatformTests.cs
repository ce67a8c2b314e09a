/*
 * Drives the platform-facing paths of the game through its scenes and checks what reaches the
 * Platform stub. Platform.Requests records what the game asks of the plugin, and
 * Platform.Collected records the analytics points it reports. Most tests load start and then main
 * through LoadMain, and read the live save model through Data, which purchases and videos change.
 * A test decides whether an order ends paid: it either pays the last order with Platform.PayFor or
 * feeds a JSON answer straight into PlatformMessageHandle.
 */
using com.socogame.platform;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
	[Fact]
	public void BuriedPoint_keeps_the_stage_and_level_flags_apart()
	{
		BuriedPoint.CollectUniqueLevelPlayer(3, 12);
		BuriedPoint.CollectUniqueLevelPlayer(12, 3);
		BuriedPoint.CollectUniqueLevelPlayer(3, 12);
		BuriedPoint.CollectPoint_uniquePlayer(12, 3);
		// The repeated 3,12 level call adds no third level entry. The uniquePlayer call made with
		// 12,3 is recorded as 3_12, so its key order differs from the level entries.
		Assert.Equal(new[] { "uniqueLevelPlayer:3_12", "uniqueLevelPlayer:12_3", "uniquePlayer:3_12" }, Platform.Collected);
	}

	// Jobs through the scenes (issue 5).

	// The game starts in the start scene, which keeps SwitchControl for the main scene.
	static UIManagerForMainScene LoadMain()
	{
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		// Three frames let the start scene's objects run and receive the switches before the main
		// scene replaces them.
		EngineHost.Frames(3);
		EngineHost.LoadSceneNow("main");
		EngineHost.Frames(3);
		return UIManagerForMainScene.Instance;
	}

	static DataManager Data
	{
		// Read afresh on each access rather than cached, so a test sees whichever data model
		// SaveDataManager holds after its scene loads.
		get { return SaveDataManager.Instance._dataManager; }
	}

	[Fact]
	public void Pack_purchase_in_main_scene_ends_unpaid_and_grants_nothing()
	{
		UIManagerForMainScene ui = LoadMain();
		int gems = Data.gems;
		ui.on6zheLibaoBuyButtonClicked();
		EngineHost.Frames(3);
		// No test answers the order for pack 12, so it stays unpaid: the gem count is unchanged
		// and the tooltip shows the failure text.
		Assert.Contains("pay 12", Platform.Requests);
		Assert.Equal(gems, (int)Data.gems);
		Assert.Equal("购买失败", Tooltip.Instance.content.text);
	}

	[Fact]
	public void A_tests_own_paid_answer_grants_exactly_the_packs_reward()
	{
		UIManagerForMainScene ui = LoadMain();
		int gems = Data.gems, skill1 = (int)Data.skill1Num, skill2 = (int)Data.skill2Num;
		ui.on6zheLibaoBuyButtonClicked();
		// Paying the recorded order makes the plugin's answer arrive; the following frames let the
		// grant and its IAP point run.
		Platform.PayFor(Platform.LastOrder);
		EngineHost.Frames(3);
		// Pack 12 adds 128 gems, and the unchanged skill counts show it adds nothing else.
		Assert.Equal(gems + 128, (int)Data.gems);
		Assert.Equal(skill1, (int)Data.skill1Num);
		Assert.Equal(skill2, (int)Data.skill2Num);
		Assert.Contains("IAP:12,限时6折宝石礼包", Platform.Collected);
	}

	[Fact]
	public void Start_scene_asks_the_plugin_for_paid_orders()
	{
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		EngineHost.Frames(5);
		// HasGetSwitch shows the switches arrived, and the CheckOrder request is made during the
		// same start-up.
		Assert.True(NetManager.Instance.HasGetSwitch);
		Assert.Contains("CheckOrder", Platform.Requests);
	}

	// The plugin's answer goes to the handler the start scene registers, as the game has it.
	[Theory]
	[InlineData("'methodName':'checkNotify','b':'true'", 128)]
	[InlineData("'methodName':'checkNotify','b':'false'", 0)]
	[InlineData("'b':'true'", 0)]
	public void A_paid_order_the_plugin_reports_in_the_start_scene_grants_its_pack(string fields, int gemsAdded)
	{
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		EngineHost.Frame();
		int gems = Data.gems;
		// Single quotes keep the JSON readable and are swapped for double quotes before handling.
		// Only a checkNotify message with b true grants the 128 gems; b false, or no methodName,
		// grants nothing.
		PlatformMessageHandle.getInstance().handle(("{'action':'checkOrder','className':'PlatformListener'," + fields + ",'iapType':'12','order':'o'}").Replace('\'', '"'));
		Assert.Equal(gems + gemsAdded, (int)Data.gems);
	}

	[Fact]
	public void Rewarded_video_on_a_hero_skill_button_refills_that_skill_and_is_reported()
	{
		UIManagerForMainScene ui = LoadMain();
		Data.heroSkill[0] = 0;
		// Cleared so that only the points this video produces are compared.
		Platform.Collected.Clear();
		ui.OnPlayFree1Clicked();
		// The refill is not immediate: the skill stays empty until the video's answer arrives in
		// the next frames.
		Assert.Equal(0, Data.heroSkill[0]);
		EngineHost.Frames(2);
		Assert.Equal(Data.HeroSkillValueMax[0], Data.heroSkill[0]);
		Assert.Equal(new[] { "watchVideo:3,技能CD时", "uniqueVideoPlayer" }, Platform.Collected);
	}

	[Fact]
	public void Fifteen_seconds_without_a_touch_ask_the_plugin_for_an_ad()
	{
		LoadMain();
		// The intro camera ends first; then each touch or window change restarts the countdown.
		EngineHost.RunSeconds(5f);
		// Clears the delay pending from the intro so the idle countdown starts here: 14.9 s must
		// not ask for an ad, while 15.1 s must.
		logicManager.Instance.CancelAvertiseDelay();
		EngineHost.RunSeconds(14.9f);
		Assert.DoesNotContain("advertise", Platform.Requests);
		EngineHost.RunSeconds(0.2f);
		Assert.Contains("advertise", Platform.Requests);
	}

	[Fact]
	public void Switches_show_the_slots_stage_on_the_start_screen()
	{
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		// Five frames give the switches time to arrive and be applied to the start screen.
		EngineHost.Frames(5);
		Assert.True(UIManagerForStartScene.Instance.stage3Panel.activeSelf);
	}

	[Fact]
	public void Switches_show_the_discount_packs_in_the_main_scene()
	{
		UIManagerForMainScene ui = LoadMain();
		EngineHost.Frames(2);
		Assert.True(ui.libao_6zhe.activeSelf && ui.libao_7zhe.activeSelf && ui.libao_8zhe.activeSelf);
	}
}
