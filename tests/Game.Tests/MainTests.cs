/*
 * Drives the coin pusher's main scene through the engine host. Main enters the start scene, writes
 * the hero choice, loads main, runs it for five seconds and clicks the lesson view. Each test then
 * acts through touches, trigger entries, collisions and clicks, and checks DataManager values,
 * SpawnManager counts and the UI. The helpers read singletons such as gameManager, SpawnManager
 * and mapManager, so they work only after Main has loaded the scene. After Reset and a new Main
 * they read the new instances. Many tests finish with NoErrors, which fails on any exception the
 * host caught.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The coin pusher (main scene) as Scenes builds it, entered from the start scene.</summary>
public class MainTests : GameTest
{
	/// <summary>
	/// hero is cast to HeroType, so it is that enum's integer value. The start scene runs two
	/// frames so that SaveDataManager exists before the choice is written into its data.
	/// </summary>
	static gameManager Main(int hero)
	{
		// A fixed seed makes the board layout and later random draws repeat from run to run.
		Random.InitState(1);
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		EngineHost.Frames(2);
		// The hero is set before main loads because main lays out that hero's board, as
		// NewBoardIsLaidOutForTheHero checks.
		SaveDataManager.Instance._dataManager.curChooseHero = (HeroType)hero;
		EngineHost.LoadSceneNow("main");
		EngineHost.RunSeconds(5f);
		NGUIHost.Click(TeachManager.Instance.view.gameObject);
		return gameManager.Instance;
	}

	/// <summary>
	/// Reads through gameManager.Instance on every use, so after Reset and Main it returns the new
	/// scene's DataManager, not a stale one.
	/// </summary>
	static DataManager Dm { get { return gameManager.Instance._dataManager; } }

	/// <summary>
	/// Spawns at the origin through the item manager; callers then drop the item into an area with
	/// Enter or use it in a collision.
	/// </summary>
	static ItemUnit Spawn(int id)
	{
		return gameManager.Instance._itemManager.Spawn(id, Vector3.zero, false).GetComponent<ItemUnit>();
	}

	/// <summary>
	/// Counts what SpawnManager currently tracks for the id, so items that were despawned or
	/// removed no longer count.
	/// </summary>
	static int OnTable(int id)
	{
		return SpawnManager.Instance.SpawnedElements(id).Count;
	}

	/// <summary>The item falls through a destroy area: its collider (a child) enters the trigger.</summary>
	static void Enter(string area, ItemUnit item)
	{
		// GetComponentInChildren also finds a collider on a child, which is how the item's
		// collider is reached here.
		EngineHost.Trigger(EngineHost.FindObject(area).transform, item.GetComponentInChildren<Collider>());
	}

	/// <summary>
	/// Touches down and up one frame apart at a fixed screen point, then runs eight frames so the
	/// launch has happened before callers check.
	/// </summary>
	static void Touch()
	{
		EasyTouch.HostTouchDown(new Vector2(5f, 100f));
		EngineHost.Frame();
		EasyTouch.HostTouchUp(new Vector2(5f, 100f));
		EngineHost.Frames(8);
	}

	/// <summary>
	/// Returns null if the dummy holds no monster at the moment of the call.
	/// </summary>
	static monster MonsterAt(int dummy)
	{
		return mapManager.Instance.monsterDummy[dummy].GetComponentInChildren<monster>();
	}

	static void NoErrors()
	{
		// The failure message joins every caught exception, so a failing test shows them all
		// rather than only the first.
		Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n----\n", EngineHost.Exceptions.Select(e => e.ToString())));
	}

	/// <summary>
	/// Both heroes start with 48 of id 1 and one each of ids 8 and 9. Hero 1 alone gets two of id
	/// 52, and the count of id 30 equals the hero index (0 or 1). Every monster dummy holds a
	/// monster, and a firstInitCoins key is written for the chosen hero.
	/// </summary>
	[Theory, InlineData(0), InlineData(1)]
	public void NewBoardIsLaidOutForTheHero(int hero)
	{
		Main(hero);
		Assert.Equal(hero, gameManager.Instance._hero);
		Assert.Equal(48, OnTable(1));
		Assert.Equal(1, OnTable(8));
		Assert.Equal(1, OnTable(9));
		// The first id-10 item is placed at 1.5 scale on the x axis.
		Assert.Equal(1.5f, SpawnManager.Instance.SpawnedElements(10)[0].localScale.x);
		Assert.Equal(hero == 1 ? 2 : 0, OnTable(52));
		Assert.Equal(hero, OnTable(30));
		Assert.All(mapManager.Instance.monsterDummy, d => Assert.NotNull(d.GetComponentInChildren<monster>()));
		Assert.True(PlayerPrefs.HasKey("firstInitCoins_" + (HeroType)hero));
		NoErrors();
	}

	/// <summary>
	/// A launch costs one coin and adds one id-1 item, 48 becoming 49, with a force on its
	/// Rigidbody.
	/// </summary>
	[Fact]
	public void TouchLaunchesACoinAndCostsIt()
	{
		Main(0);
		int coins = Dm.coins;
		Touch();
		Assert.Equal(coins - 1, (int)Dm.coins);
		Assert.Equal(49, OnTable(1));
		// Last() is taken as the newest item, which assumes SpawnedElements keeps spawn order.
		Assert.NotEmpty(SpawnManager.Instance.SpawnedElements(1).Last().GetComponent<Rigidbody>().forces);
		NoErrors();
	}

	/// <summary>
	/// With zero coins the touch spawns nothing and shows the gift tooltip. Its button starts the
	/// gift-gem giving, which is over within four seconds, marks gift4FstNoCoin[0] and puts out
	/// seven items. A second refused touch shows the libao_CW pack instead, and closing that pack
	/// shows the not-enough-coin tip.
	/// </summary>
	[Fact]
	public void WithoutCoinsTouchIsRefusedWithTheGiftTipThenThePackAndTheNoCoinTip()
	{
		Main(0);
		Dm.coins = 0;
		Touch();
		Assert.Equal(48, OnTable(1));
		Assert.Equal(Words.Gift4FstNoCoinInStage1, Tooltip.Instance.content.text);
		NGUIHost.Click(Tooltip.Instance.button);
		Assert.True(GemManager.isGiftGemGiving);
		EngineHost.RunSeconds(4f);
		Assert.False(GemManager.isGiftGemGiving);
		Assert.Equal(1, Dm.gift4FstNoCoin[0]);
		// Enumerable.Range(32, 7) is ids 32 to 38, and the seven given items are counted over all
		// of them together.
		Assert.Equal(7, Enumerable.Range(32, 7).Sum(OnTable));
		Touch();
		GameObject pack = UIManagerForMainScene.Instance.libao_CW;
		Assert.True(pack.activeSelf);
		NGUIHost.Click(pack.transform.Find("btn_close").gameObject);
		Assert.Equal(Words.NotEnoughCoin, Tooltip.Instance.content.text);
		NoErrors();
	}

	/// <summary>
	/// Eleven item ids fall into the main area, and each kind changes its own counter: coins +2,
	/// gems +1, exp +3, one each of both skills, both keys and a chest, and three free
	/// fruit-machine draws. Ten id-1 items entering at the sides then add one pool coin and no
	/// coins.
	/// </summary>
	[Fact]
	public void ItemsInTheMainAreaPayByTypeAndCoinsAtTheSidesFeedThePool()
	{
		Main(0);
		DataManager dm = Dm;
		int coins = dm.coins, gems = dm.gems, exp = dm.exp[0], skill1 = dm.skill1Num, skill2 = dm.skill2Num, key1 = dm.key1, key2 = dm.key2, laba = dm.freeLaba;
		int chests = dm.chestNum(EItemSpVaule.BAOXIANG), left = OnTable(8) + OnTable(9);
		// Each item is spawned and entered in the same step, so all eleven arrive before any frame
		// runs.
		foreach (int id in new[] { 1, 6, 8, 9, 49, 50, 45, 53, 33, 39, 30 })
			Enter("mainArea", Spawn(id));
		EngineHost.Frames(3);
		// One of the items opens an egg window. The payout checks are made only after it is closed
		// and three more frames have run.
		OpenEgg egg = UIManagerForMainScene.Instance.GetComponentInChildren<OpenEgg>();
		Assert.NotEqual("", egg.nameLabel.text);
		egg.Close();
		EngineHost.Frames(3);
		Assert.Equal(coins + 2, (int)dm.coins);
		Assert.Equal(gems + 1, (int)dm.gems);
		Assert.Equal(exp + 3, dm.exp[0]);
		Assert.Equal(skill1 + 1, (int)dm.skill1Num);
		Assert.Equal(skill2 + 1, (int)dm.skill2Num);
		Assert.Equal(key1 + 1, (int)dm.key1);
		Assert.Equal(key2 + 1, (int)dm.key2);
		Assert.Equal(chests + 1, dm.chestNum(EItemSpVaule.BAOXIANG));
		Assert.Equal(laba + 3, (int)dm.freeLaba);
		// One character per gem id from 32 to 38. Only id 33 was entered, so the second character
		// is 1.
		Assert.Equal("0100000", dm.gemData0);
		Assert.True(TurnplateManager.Instance.turnplate_item.gameObject.activeSelf);
		// Ids 8 and 9 were already on the table. Their entered copies and every other paid item
		// are removed, so the total returns to the count from before.
		Assert.Equal(left, new[] { 8, 9, 49, 50, 45, 53, 33, 39, 30 }.Sum(OnTable));

		int pool = dm.poolCoins[0];
		// Even i goes left and odd i goes right, five each. Ten side entries raise the pool by
		// exactly one.
		for (int i = 0; i < 10; i++)
			Enter(i % 2 == 0 ? "sideAreaL" : "sideAreaR", Spawn(1));
		Assert.Equal(pool + 1, (int)dm.poolCoins[0]);
		Assert.Equal(coins + 2, (int)dm.coins);
		NoErrors();
	}

	/// <summary>
	/// Five side entries leave the pool unchanged. The partial count is saved on quit and restored,
	/// so five more after a restart complete the ten and add one.
	/// </summary>
	[Fact]
	public void ThePoolsProgressFromSideCoinsIsKeptAcrossARestart()
	{
		Main(0);
		int pool = Dm.poolCoins[0];
		for (int i = 0; i < 5; i++)
			Enter("sideAreaL", Spawn(1));
		Assert.Equal(pool, (int)Dm.poolCoins[0]);
		// OnApplicationQuit is the message that makes the game save its state before Reset.
		EngineHost.SendMessageToAll("OnApplicationQuit");

		// The reset reuses dataPath, so the saved prefs and files survive into the new engine.
		EngineHost.Reset(dataPath);
		Main(0);
		for (int i = 0; i < 5; i++)
			Enter("sideAreaL", Spawn(1));
		Assert.Equal(pool + 1, (int)Dm.poolCoins[0]);
		NoErrors();
	}

	/// <summary>
	/// An item entering mapArea is despawned by the next frame and pays neither coins nor keys.
	/// </summary>
	[Fact]
	public void AnItemLostAtTheBackIsRemovedUnpaid()
	{
		Main(0);
		int coins = Dm.coins, keys = Dm.key1;
		Enter("mapArea", Spawn(49));
		EngineHost.Frame();
		Assert.Equal(0, OnTable(49));
		Assert.Equal(coins, (int)Dm.coins);
		Assert.Equal(keys, (int)Dm.key1);
	}

	/// <summary>
	/// Each round takes the table item whose id is 9 plus the current comboNum, so the chain always
	/// continues from the link that is out. After three rounds comboNum is 4, one id-13 item is
	/// out, comboCoin[0] is 4, ten id-1 items have been added and the first-combo flag is cleared.
	/// Losing the id-13 item at a side resets comboNum to 1 and puts an id-10 item back.
	/// </summary>
	[Fact]
	public void ComboChainAdvancesPaysOnceAndBreaksAtTheSide()
	{
		Main(0);
		logicManager logic = logicManager.Instance;
		for (int n = 1; n <= 3; n++)
			Enter("mainArea", SpawnManager.Instance.SpawnedElements(9 + logic.comboNum)[0].GetComponent<ItemUnit>());
		EngineHost.RunSeconds(2f);
		Assert.Equal(4, logic.comboNum);
		Assert.Equal(4, Dm.comboCoin[0]);
		Assert.Equal(1, OnTable(13));
		Assert.Equal(48 + 10, OnTable(1));
		Assert.False(Dm.is1stCombo);

		Enter("sideAreaL", SpawnManager.Instance.SpawnedElements(13)[0].GetComponent<ItemUnit>());
		EngineHost.Frame();
		Assert.Equal(1, logic.comboNum);
		Assert.Equal(1, OnTable(10));
		NoErrors();
	}

	/// <summary>
	/// With dropCoins at 99 a launch drops exactly one self-destroying item among ids 45 to 50 and
	/// resets dropCoins to 0. Its timer label reads 24 after five seconds, and after 26 more the
	/// item is inactive and the label object is destroyed.
	/// </summary>
	[Fact]
	public void LaunchesDropATimedBoxThatCountsDownAndVanishes()
	{
		Main(0);
		Dm.dropCoins = 99;
		Touch();
		ItemUnit box = Enumerable.Range(45, 6).SelectMany(id => SpawnManager.Instance.SpawnedElements(id))
			.Select(t => t.GetComponent<ItemUnit>()).Single(u => u._blnDestroyAuto);
		Assert.Equal(0, Dm.dropCoins);
		EngineHost.RunSeconds(5f);
		Assert.Equal("24", box._timerText.GetComponent<UILabel>().text);
		EngineHost.RunSeconds(26f);
		Assert.False(box.gameObject.activeSelf);
		// == is used because Unity's overloaded equality makes a destroyed object compare equal to
		// null.
		Assert.True(box._timerText == null);
		NoErrors();
	}

	/// <summary>
	/// Hits, death, drops and replacement of the monster at dummy 0.
	/// </summary>
	[Fact]
	public void MonstersTakeHitsDieDropAndAreReplaced()
	{
		Main(0);
		monster m = MonsterAt(0);
		int life = m.life, coins = OnTable(1), hits = 0;
		ItemUnit coin = Spawn(1);
		EngineHost.Collide(m.gameObject, coin.gameObject);
		// The same coin colliding twice costs only one life.
		EngineHost.Collide(m.gameObject, coin.gameObject);
		Assert.Equal(life - 1, m.life);
		// hits counts the fresh coins needed to bring life to 0.
		while (m.life > 0)
		{
			EngineHost.Collide(m.gameObject, Spawn(1).gameObject);
			hits++;
		}
		// One more hit arrives after death, and the test expects it to raise no error.
		EngineHost.Collide(m.gameObject, Spawn(1).gameObject);
		EngineHost.RunSeconds(2f);
		Assert.True(m.isDie);
		Assert.True(m.GetComponent<Animator>().GetBool("dead"));
		Assert.Equal(1, Dm.dailyKillMonsterNum);
		Assert.Empty(PathologicalGames.PoolManager.Pools["EffectPool"]._perPrefabPoolOptions
			.Single(p => p.prefab == EffectManager.Instance.EFF_MonsterDead.transform).spawned);
		// The table must hold at least the first coin, every loop coin and three dropped ones. It
		// is a lower bound because the drop may add more.
		Assert.True(OnTable(1) >= coins + 1 + hits + 3);

		EngineHost.Send(m.gameObject, "destroyMonster");
		monster next = MonsterAt(0);
		Assert.False(next.isDie);
		Assert.Equal(next.lifeMax, next.life);
		NoErrors();
	}

	/// <summary>
	/// The machine is drawn until openLABA returns 1, up to 100 times. Each draw sets it running, a
	/// second call while it runs returns -2, and it stops within four seconds. The winning draw
	/// adds 25 id-1 items. tries ends equal to the number of draws, which allLabaNum[0] must also
	/// count: on the first pass the check 0 &lt; 100 runs before tries becomes 1.
	/// </summary>
	[Fact]
	public void FruitMachineDrawsAndItsWinIsPaid()
	{
		Main(0);
		// Reseeding after Main makes the draws independent of whatever random numbers the scene's
		// startup used.
		Random.InitState(1);
		int result = -1, tries = 0, coins = 0;
		while (result != 1 && tries++ < 100)
		{
			coins = OnTable(1);
			result = gameManager.Instance.openLABA();
			Assert.True(FruitMachine.instance.IsRunning);
			Assert.Equal(-2, gameManager.Instance.openLABA());
			EngineHost.RunSeconds(4f);
			Assert.False(FruitMachine.instance.IsRunning);
			EngineHost.RunSeconds(10f);
		}
		Assert.Equal(1, result);
		Assert.Equal(coins + 25, OnTable(1));
		Assert.Equal(tries, Dm.allLabaNum[0]);
		NoErrors();
	}

	[Fact]
	public void FruitMachineCoinChangeTurnsTheAskedNumberOfTableCoins()
	{
		Main(0);
		// ToList copies the list first, because despawning changes the list that SpawnedElements
		// returns while it is being enumerated.
		foreach (Transform t in SpawnManager.Instance.SpawnedElements(1).Skip(4).ToList())
			gameManager.Instance._itemManager.Despawn(t.GetComponent<ItemUnit>());
		foreach (Transform t in SpawnManager.Instance.SpawnedElements(1))
			Enter("tableArea", t.GetComponent<ItemUnit>());
		gameManager.Instance._itemManager.RandomCoinsToChange(3, CoinChangeType.ToLong);
		Assert.Equal(3, SpawnManager.Instance.SpawnedElements(1).Count(t => t.GetComponent<ItemUnit>().coinSpVaule == EItemSpVaule.Coin5));
		NoErrors();
	}

	[Fact]
	public void SevenGemsMixIntoTheGemJackpot()
	{
		// Today's missions are none of the gem mission, whose reward would also drop coins.
		PlayerPrefs.SetString("DATE", System.DateTime.Now.Day.ToString());
		PlayerPrefs.SetString("dailyMissionIDs", "1|7|5");
		// Ids 32 to 37 set six of the seven gem flags and add six to the daily gem count.
		Main(0);
		int daily = Dm.dailyGetGems;
		for (int id = 32; id <= 37; id++)
			Enter("mainArea", Spawn(id));
		Assert.Equal("1111110", Dm.gemData0);
		Assert.Equal(daily + 6, Dm.dailyGetGems);
		// The seventh gem clears the string and every gem count. The turn table stops (speed 0)
		// and resumes within eight seconds, and 100 id-1 items are added.
		Enter("mainArea", Spawn(38));
		Assert.Equal("0000000", Dm.gemData0);
		Assert.All(gameManager.Instance._gemManager.gems, g => Assert.Equal(0, g.count));
		Animator table = mapManager.Instance.turnTable.GetComponent<Animator>();
		Assert.Equal(0f, table.speed);
		EngineHost.RunSeconds(8f);
		Assert.Equal(1f, table.speed);
		Assert.Equal(48 + 100, OnTable(1));
		NoErrors();
	}

	/// <summary>
	/// One use of each skill is given. The wall click starts the wallup state and spends the one
	/// skill1 use. The push click sets push2, which clears within 3.2 s, and within four more
	/// seconds 30 id-1 items are out. The later push click opens the shop instead.
	/// </summary>
	[Fact]
	public void WallAndPushBoardSkillsRunAndEnd()
	{
		Main(0);
		UIManagerForMainScene ui = UIManagerForMainScene.Instance;
		Dm.skill1Num = 1;
		Dm.skill2Num = 1;
		NGUIHost.Click(ui.btn_skill_wall);
		Animator wall = mapManager.Instance.skill_wall.GetComponent<Animator>();
		Assert.True(wall.enabled && wall.GetCurrentAnimatorStateInfo(0).IsName("wallup"));
		Assert.Equal(0, (int)Dm.skill1Num);

		NGUIHost.Click(ui.btn_skill_pushboard);
		Animator board = mapManager.Instance.skill_pushboard.GetComponent<Animator>();
		Assert.True(board.GetBool("push2"));
		EngineHost.RunSeconds(3.2f);
		Assert.False(board.GetBool("push2"));
		EngineHost.RunSeconds(4f);
		Assert.Equal(48 + 30, OnTable(1));

		EngineHost.RunSeconds(10f);
		NGUIHost.Click(ui.btn_skill_pushboard);
		Assert.True(ui.shop.gameObject.activeSelf);
		NoErrors();
	}

	/// <summary>
	/// Skill 0 is owned and charged to one below its maximum, and two coins entering the main area
	/// make it active. A second later the monster at dummy 0 is the lesson boss, alone of its pid,
	/// with the FirstBoss lesson text. Firing the skill makes launches free until its timer runs
	/// out, then _currHeroSkill returns to -1.
	/// </summary>
	[Fact]
	public void HeroSkillChargesFromCoinsAndFires()
	{
		Main(0);
		DataManager dm = Dm;
		dm.setOwnSkill(0, 1);
		dm.heroSkill[0] = dm.HeroSkillValueMax[0] - 1;
		Enter("mainArea", Spawn(1));
		Enter("mainArea", Spawn(1));
		Assert.True(dm.isSkillActive(0));
		EngineHost.RunSeconds(1f);
		Assert.True(MonsterAt(0).ForTeachBoss);
		Assert.Single(SpawnManager.Instance.SpawnedElements(MonsterAt(0).data.pid));
		Assert.Equal("FirstBoss", TeachManager.Instance.view.content.text);

		NGUIHost.Click(UIManagerForMainScene.Instance._heroSkillButton[0].gameObject);
		SkillManager sm = logicManager.Instance._sm;
		Assert.True(sm.blnSkilled);
		int coins = dm.coins;
		Touch();
		Assert.Equal(coins, (int)dm.coins);
		EngineHost.RunSeconds(dm.HeroSkillTimer[0] + 0.5f);
		Assert.False(sm.blnSkilled);
		Assert.Equal(-1, sm._currHeroSkill);
		NoErrors();
	}

	/// <summary>
	/// From zero coins the timer label reads 00 : after half the recover time, and after the rest
	/// plus a second coinRecoverNum coins have been added. At coinRecoverLimit nothing is added and
	/// the timer label is disabled.
	/// </summary>
	[Fact]
	public void CoinsRecoverOverTimeUpToTheLimit()
	{
		Main(0);
		DataManager dm = Dm;
		dm.coins = 0;
		EngineHost.RunSeconds(dm.coinRecoverTimer / 2f);
		Assert.StartsWith("00 : ", UIManagerForMainScene.Instance._coinRecoverTimer.text);
		EngineHost.RunSeconds(dm.coinRecoverTimer / 2f + 1f);
		Assert.Equal(dm.coinRecoverNum, (int)dm.coins);

		dm.coins = dm.coinRecoverLimit;
		EngineHost.RunSeconds(dm.coinRecoverTimer + 1f);
		Assert.Equal(dm.coinRecoverLimit, (int)dm.coins);
		Assert.False(UIManagerForMainScene.Instance._coinRecoverTimer.enabled);
		NoErrors();
	}

	/// <summary>
	/// Boards are saved per hero. Hero 0's extra id-31 item and the monster at dummy 1 survive a
	/// quit. Hero 1, saved on pause, keeps its own two id-52 items, which hero 0's restored board
	/// does not get.
	/// </summary>
	[Fact]
	public void BoardsAreSavedAndRestoredPerHero()
	{
		Main(0);
		gameManager.Instance._itemManager.Spawn(31, new Vector3(1f, 2f, 3f), false);
		int pid = MonsterAt(1).data.pid;
		EngineHost.SendMessageToAll("OnApplicationQuit");

		EngineHost.Reset(dataPath);
		Main(1);
		Assert.Equal(2, OnTable(52));
		EngineHost.SendMessageToAll("OnApplicationPause", true);

		EngineHost.Reset(dataPath);
		Main(0);
		Assert.Equal(0, OnTable(52));
		Assert.Equal(48, OnTable(1));
		Assert.Equal(new Vector3(1f, 2f, 3f), SpawnManager.Instance.SpawnedElements(31).Single().position);
		Assert.Equal(pid, MonsterAt(1).data.pid);

		// Without the firstInitCoins key the reloaded main lays out a fresh board, so the saved
		// id-31 item is gone.
		PlayerPrefs.DeleteKey("firstInitCoins_" + (HeroType)0);
		EngineHost.LoadSceneNow("main");
		EngineHost.Frames(3);
		Assert.Equal(0, OnTable(31));
		NoErrors();
	}

	/// <summary>
	/// Hero 1 launches for five coins, 5 becoming 0. With four coins the touch is refused with hero
	/// 1's gift tip, and its button adds 300, giving 304, and marks gift4FstNoCoin[1].
	/// </summary>
	[Fact]
	public void Hero1LaunchesForFiveCoinsAndGetsItsOwnNoCoinGift()
	{
		Main(1);
		Dm.coins = 5;
		Touch();
		Assert.Equal(0, (int)Dm.coins);
		Dm.coins = 4;
		Touch();
		Assert.Equal(4, (int)Dm.coins);
		Assert.Contains("送你300金币", Tooltip.Instance.content.text);
		NGUIHost.Click(Tooltip.Instance.button);
		Assert.Equal(304, (int)Dm.coins);
		Assert.Equal(1, Dm.gift4FstNoCoin[1]);
		NoErrors();
	}

	/// <summary>
	/// After every onion piece is added, the collection grid is centred on the first piece's page
	/// and mixing that page sets Hero1Suit[0] and uses the pieces up. Pausing then saves the suit,
	/// and getHero1Suit reads it back.
	/// </summary>
	[Fact]
	public void Hero1MixesAFullOnionPageAndTheSuitIsSaved()
	{
		Main(1);
		CollectionSuitManager csm = UIManagerForMainScene.Instance.collectionScreenMgr.collectionSuitManager;
		foreach (CollectionItem item in csm.btnCollectionItem1_onion)
			csm.AddSuit(item._data);
		NGUIHost.Click(UIManagerForMainScene.Instance.btnCollection);
		EngineHost.Frames(2);
		csm.suitGrid.CenterOn(csm.btnCollectionItem1_onion[0].transform.parent);
		csm.MixButtonPressed();
		Assert.Equal(1, Dm.Hero1Suit[0]);
		Assert.Equal(0, csm.btnCollectionItem1_onion[0].Count);
		EngineHost.SendMessageToAll("OnApplicationPause", true);
		Assert.Equal(1, Dm.getHero1Suit(0));
		NoErrors();
	}

	/// <summary>
	/// Escape leads within five frames to a quit request, and the coins set just before are already
	/// in the COINS pref.
	/// </summary>
	[Fact]
	public void BackKeyAsksTheChannelAndQuitsWithASave()
	{
		Main(0);
		Dm.coins = 77;
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frames(5);
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(77, PlayerPrefs.GetInt("COINS"));
		NoErrors();
	}

	/// <summary>
	/// The home button tears down the main scene within three frames and brings back the start
	/// scene's UI manager. It also records LastSceneIndex 1 and writes hero 1's saveCoinData xml
	/// into dataPath.
	/// </summary>
	[Fact]
	public void HomeButtonSavesAndGoesBackToTheStartScene()
	{
		Main(1);
		NGUIHost.Click(UIManagerForMainScene.Instance.btn_main);
		EngineHost.Frames(3);
		Assert.True(gameManager.Instance == null);
		Assert.NotNull(EngineHost.FindObject("UIRoot").GetComponent<UIManagerForStartScene>());
		Assert.Equal(1, SaveDataManager.Instance._dataManager.LastSceneIndex);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dataPath, "saveCoinData_" + (HeroType)1 + ".xml")));
		NoErrors();
	}

	// ---- Sound ----

	static AudioSource Music { get { return SoundManager.Instance.GetComponent<AudioSource>(); } }

	/// <summary>
	/// Needs Main first. It charges skill 0 fully, fires it, and returns the source on the
	/// bgm_skill1 object that the overlapped skill music creates.
	/// </summary>
	static AudioSource FireSkill0()
	{
		Dm.setOwnSkill(0, 1);
		Dm.heroSkill[0] = Dm.HeroSkillValueMax[0];
		NGUIHost.Click(UIManagerForMainScene.Instance._heroSkillButton[0].gameObject);
		return EngineHost.FindObject("bgm_skill1").GetComponent<AudioSource>();
	}

	/// <summary>
	/// Without a loaded main scene the request creates no bgm_skill1 object and throws nothing.
	/// </summary>
	[Fact]
	public void OverlappedMusicAskedForBeforeTheSoundManagerStartsIsSkipped()
	{
		Scenes.RegisterAll();
		SoundManager.Instance.PlayMusicSoundOverlap(BgMusicType.bgm_skill1);
		Assert.True(EngineHost.FindObject("bgm_skill1") == null);
	}

	[Fact]
	public void PausingASkillsOverlappedMusicPausesIt()
	{
		Main(0);
		AudioSource skill = FireSkill0();
		Assert.True(skill.isPlaying);
		SoundManager.Instance.PauseMusicSoundOverlap(BgMusicType.bgm_skill1);
		Assert.False(skill.isPlaying);
	}

	/// <summary>
	/// Opening the item wheel stops the main music. The wheel is spun, left seven seconds and
	/// closed by taking its result.
	/// </summary>
	static void SpinTheItemWheel()
	{
		UIManagerForMainScene.Instance.spin.AddItem(TurnplateType.Item);
		EngineHost.Frames(3);
		Assert.False(Music.isPlaying);
		UIManagerForMainScene.Instance.spin.turnplate_item.FirstStartBtnPressed();
		EngineHost.RunSeconds(7);
		UIManagerForMainScene.Instance.spin.turnplate_item.SecondGetPressed();
	}

	/// <summary>
	/// For hero 1, closing the wheel resumes the music with the bgm_stage2 clip.
	/// </summary>
	[Fact]
	public void TheWheelClosingForHero1ResumesStage2Music()
	{
		Main(1);
		SpinTheItemWheel();
		Assert.True(Music.isPlaying);
		Assert.Equal("bgm_stage2", Music.clip.name);
	}

	[Fact]
	public void MusicSavedOffStaysOffWhenTheWheelCloses()
	{
		// A saved MUSIC value of 0 keeps the main music off after the wheel closes.
		PlayerPrefs.SetInt("MUSIC", 0);
		Main(0);
		SpinTheItemWheel();
		Assert.False(Music.isPlaying);
	}

	/// <summary>
	/// Volumes set while muted leave the skill music, main music and skill fire sounds at 0.
	/// Unmuting applies the stored 0.5 to the skill and fire sources.
	/// </summary>
	[Fact]
	public void VolumesChangedWhileMutedStayMutedUntilUnmuted()
	{
		Main(0);
		AudioSource skill = FireSkill0();
		AudioSource fire = EngineHost.AllObjects.Single(g => g.name.StartsWith("game_skill1fire")).GetComponent<AudioSource>();
		SoundManager.Instance.IsPlayMusicVolume(false);
		SoundManager.Instance.IsPlayFxVolume(false);
		SoundManager.Instance.UpdateMusicVolume(0.5f);
		SoundManager.Instance.UpdateFxVolume(0.5f);
		Assert.Equal(0f, skill.volume);
		Assert.Equal(0f, Music.volume);
		Assert.Equal(0f, fire.volume);
		SoundManager.Instance.IsPlayMusicVolume(true);
		SoundManager.Instance.IsPlayFxVolume(true);
		Assert.Equal(0.5f, skill.volume);
		Assert.Equal(0.5f, fire.volume);
	}

	/// <summary>
	/// A stop made while muted is not undone by unmuting.
	/// </summary>
	[Fact]
	public void MusicStoppedWhileMutedStaysStoppedOnUnmute()
	{
		Main(0);
		Assert.True(Music.isPlaying);
		SoundManager.Instance.IsPlayMusicVolume(false);
		SoundManager.Instance.StopMusicSound(BgMusicType.bgm_stage1);
		SoundManager.Instance.IsPlayMusicVolume(true);
		Assert.False(Music.isPlaying);
	}
}
