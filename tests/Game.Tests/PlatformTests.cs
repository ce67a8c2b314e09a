using com.socogame.platform;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
	class Heard : PlatformMessageHandle
	{
		public string last;
		public override void paynotify(bool b, int t, string order, int payType) { last = $"pay {b} {t} {order} {payType}"; }
		public override void inputRewardNotify(bool a, string s) { last = $"reward {a} {s}"; }
		public override void DialogNotify(bool a, string msg, string img) { last = $"dialog {a} {msg} {img}"; }
		public override void checkNotify(bool b, int t, int payType, string order) { last = $"check {b} {t} {payType} {order}"; }
		public override void ADNotify(bool a, string s) { last = $"ad {a} {s}"; }
		public override void pinglunNotify(bool a, int id) { last = $"pinglun {a} {id}"; }
		public override void channelExitNotify(bool a, bool b) { last = $"exit {a} {b}"; }
		public override void restorePurchaseNotify(bool a, string s) { last = $"restore {a} {s}"; }
		public override void OfferWallNotify(bool a, int count) { last = $"offerwall {a} {count}"; }
	}

	const string Head = "'className':'PlatformListener','methodName':'m',";

	[Theory]
	[InlineData("'action':'pay','b':'true','iapType':'8','order':'o1'", "pay True 8 o1 0")]
	[InlineData("'action':'pay','b':true,'iapType':'8','order':'o1'", "pay False 8 o1 0")]
	[InlineData("'action':'checkOrder','b':'true','iapType':'2','order':'o2'", "check True 2 0 o2")]
	[InlineData("'action':'advertisement','arg0':'true','arg1':'3'", "ad True 3")]
	[InlineData("'action':'channelExit','arg0':'true','arg1':'false'", "exit True False")]
	[InlineData("'action':'inputRewardKey','arg0':'false','arg1':'0*0*4600'", "reward False 0*0*4600")]
	[InlineData("'action':'kaipinglun','arg0':'true','arg1':'5'", "pinglun True 5")]
	[InlineData("'action':'restorePurchase','arg0':'true','arg1':'1'", "restore True 1")]
	[InlineData("'action':'OfferWall','arg0':'true','count':'50'", "offerwall True 50")]
	[InlineData("'action':'share','className':'c','methodName':'cancel','msg':'hi','imgURL':'u'", "dialog False hi u")]
	public void Handle_turns_each_action_into_its_notify_call(string fields, string expected)
	{
		Heard h = new Heard();
		string head = fields.Contains("methodName") ? "" : Head;
		h.handle(("{" + head + fields + "}").Replace('\'', '"'));
		Assert.Equal(expected, h.last);
	}

	[Fact]
	public void Handle_ignores_a_message_without_methodName()
	{
		Heard h = new Heard();
		h.handle("{\"action\":\"pay\",\"className\":\"c\",\"b\":\"true\",\"iapType\":\"8\",\"order\":\"o\"}");
		Assert.Null(h.last);
	}

	[Fact]
	public void BuriedPoint_sends_a_once_per_device_event_once_and_a_repeatable_one_every_time()
	{
		BuriedPoint.CollectUniqueVideoPlayerPoint();
		BuriedPoint.CollectWatchVideoPoint(2);
		BuriedPoint.CollectUniqueVideoPlayerPoint();
		BuriedPoint.CollectWatchVideoPoint(2);
		Assert.Equal(new[] { "uniqueVideoPlayer", "watchVideo:3,技能CD时", "watchVideo:3,技能CD时" }, Platform.Collected);

		EngineHost.Reset(dataPath);
		BuriedPoint.CollectUniqueVideoPlayerPoint();
		Assert.Empty(Platform.Collected);
	}

	[Fact]
	public void BuriedPoint_keeps_the_stage_and_level_flags_apart()
	{
		BuriedPoint.CollectUniqueLevelPlayer(3, 12);
		BuriedPoint.CollectUniqueLevelPlayer(12, 3);
		BuriedPoint.CollectUniqueLevelPlayer(3, 12);
		BuriedPoint.CollectPoint_uniquePlayer(12, 3);
		Assert.Equal(new[] { "uniqueLevelPlayer:3_12", "uniqueLevelPlayer:12_3", "uniquePlayer:3_12" }, Platform.Collected);
	}

	// Jobs through the scenes (issue 5).

	// The game starts in the start scene, which keeps SwitchControl for the main scene.
	static UIManagerForMainScene LoadMain()
	{
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		EngineHost.Frames(3);
		EngineHost.LoadSceneNow("main");
		EngineHost.Frames(3);
		return UIManagerForMainScene.Instance;
	}

	static DataManager Data
	{
		get { return SaveDataManager.Instance._dataManager; }
	}

	[Fact]
	public void Pack_purchase_in_main_scene_ends_unpaid_and_grants_nothing()
	{
		UIManagerForMainScene ui = LoadMain();
		int gems = Data.gems;
		ui.on6zheLibaoBuyButtonClicked();
		EngineHost.Frames(3);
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
		Platform.PayFor(Platform.LastOrder);
		EngineHost.Frames(3);
		Assert.Equal(gems + 128, (int)Data.gems);
		Assert.Equal(skill1, (int)Data.skill1Num);
		Assert.Equal(skill2, (int)Data.skill2Num);
		Assert.Contains("IAP:12,限时6折宝石礼包", Platform.Collected);
	}

	[Fact]
	public void Order_check_in_start_scene_reports_nothing_to_grant()
	{
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		int gems = Data.gems;
		EngineHost.Frames(5);
		Assert.True(NetManager.Instance.HasGetSwitch);
		Assert.Contains("CheckOrder", Platform.Requests);
		Assert.Equal(gems, (int)Data.gems);
		Assert.Equal(0, Data.ADCanceled);
	}

	[Fact]
	public void Rewarded_video_on_a_hero_skill_button_refills_that_skill()
	{
		UIManagerForMainScene ui = LoadMain();
		Data.heroSkill[0] = 0;
		ui.OnPlayFree1Clicked();
		Assert.Equal(0, Data.heroSkill[0]);
		EngineHost.Frames(2);
		Assert.Equal(Data.HeroSkillValueMax[0], Data.heroSkill[0]);
	}

	[Fact]
	public void Fifteen_seconds_without_a_touch_ask_the_plugin_for_an_ad()
	{
		LoadMain();
		// The intro camera ends first; then each touch or window change restarts the countdown.
		EngineHost.RunSeconds(5f);
		logicManager.Instance.CancelAvertiseDelay();
		EngineHost.RunSeconds(14.9f);
		Assert.DoesNotContain("advertise", Platform.Requests);
		EngineHost.RunSeconds(0.2f);
		Assert.Contains("advertise", Platform.Requests);
	}

	[Fact]
	public void Video_analytics_reach_the_plugin_once_per_device_and_every_time()
	{
		UIManagerForMainScene ui = LoadMain();
		Platform.Collected.Clear();
		ui.OnPlayFree1Clicked();
		ui.OnPlayFree2Clicked();
		Assert.Equal(new[] { "watchVideo:3,技能CD时", "uniqueVideoPlayer", "watchVideo:3,技能CD时" }, Platform.Collected);
	}

	[Fact]
	public void Switches_show_the_slots_stage_on_the_start_screen()
	{
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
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

	[Fact]
	public void Escape_in_the_main_scene_asks_the_channel_exit_and_a_confirmed_exit_quits()
	{
		LoadMain();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Contains("channelExit", Platform.Requests);
		Assert.False(EngineHost.QuitRequested);
		EngineHost.Frame();
		Assert.True(EngineHost.QuitRequested);
	}

	[Theory]
	[InlineData("NEW00001", 0)]
	[InlineData("USED0001", 3)]
	[InlineData("BAD00001", 1)]
	public void Prize_code_is_shown_new_used_or_invalid_by_its_server_state(string code, int state)
	{
		ExchangeCodeItem item = null;
		EngineHost.Build(() => { item = Scenes.Make<ExchangeCodeItem>("code"); Scenes.Fill(item); });
		item.SetCode(code);
		Assert.Equal(-1, item.CodeState);
		EngineHost.Frames(2);
		Assert.Equal(state, item.CodeState);
		Assert.Equal(state == 0, item.newGet.activeSelf && item.copyButton.activeSelf);
		Assert.Equal(state == 3, item.used.activeSelf);
		Assert.Equal(state == 1, item.invalid.activeSelf);
	}
}
