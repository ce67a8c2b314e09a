/*
 * Loads the shipped configuration tables through BaseDataManager and the Tabletbl_ table classes,
 * then checks sample values, ids that point into other tables and probability totals against the
 * shipped data. Each BaseDataManager test builds a fresh manager and calls Init before it reads
 * any table. The last test instead loads .dat files directly from the Android/CN Config folder
 * under StreamingAssets and checks that the start-up and slot tables refer to each other's rows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	/// <summary>
	/// The trailing slash lets each test append a bare file name.
	/// </summary>
	static string TableDir { get { return Application.streamingAssetsPath + "/Config/Android/CN/"; } }

	[Fact]
	public void Init_loads_every_table_from_the_shipped_files()
	{
		BaseDataManager bdm = new BaseDataManager();
		bdm.Init();

		// One probe per table, each a value taken from the shipped files, so a table that loads
		// empty or misparses fails here.
		Assert.Equal(10, bdm._itemBaseData.keyPrice);
		Assert.Equal(0, bdm._levelBaseData.GetScore(1));
		// Passing int.MaxValue checks that even the largest input still maps to level 99.
		Assert.Equal(99, bdm._levelBaseData.getLevel(int.MaxValue));
		Assert.Equal(8, bdm._turnBaseData.GetList().Count);
		Assert.NotNull(bdm._monsterBaseData.getMonsterData(1111));
		Assert.Equal(9, bdm._fruitMachineBaseData.GetIndex(100, 1));
		Assert.Equal(60, bdm._otherBaseData.coinRecoverTime);
		Assert.Equal(9, bdm._dailyMissionBaseData.GetDailyMissionCount());
		Assert.Equal(35, bdm._suitBaseData.getSuitUnit(1, 1, 2, 2).id);
		Assert.Equal(3, bdm._openEggBaseData.getStarOpenEggProb(1, 1, 2).Length);
		Assert.Equal(4, bdm._shopBaseData.itemList.Count);
		Assert.Equal(8, bdm._jewelSpinBaseData.GetLength());
		Assert.Equal(5, bdm._chestBaseData.getChestBaseUnit(47).keynum);
		Assert.False(string.IsNullOrEmpty(TipsBaseData.Instance.GetOneTip()));
		// The start scene reads this one directly from a new instance.
		Assert.Equal(60, new OtherSettingBaseData().InitDataByTable().coinRecoverTime);
	}

	[Fact]
	public void A_row_read_by_id_carries_its_columns()
	{
		BaseDataManager bdm = new BaseDataManager();
		bdm.Init();

		// Item 1 must be a coin whose value and prefab columns parse as two-element arrays.
		ItemBaseData.ItemBaseUnit coin = bdm._itemBaseData.GetItemBaseUnit(1);
		Assert.Equal((int)EItemType.Coin, coin.type);
		Assert.Equal(new[] { 1, 5 }, coin.value);
		Assert.Equal(new[] { "coin1", "coin1" }, coin.prefab);
		Assert.Equal(1.0f, coin.gravity);

		SpinBaseData.SpinItemUnit slice = bdm._turnBaseData.GetList()[1];
		Assert.Equal(6, slice.itemid);
		Assert.Equal(2f, slice.odds);
		// Weights 25 and 10 are kept as running totals.
		Assert.Equal(new[] { 35, 35 }, slice.prob);

		OtherSettingBaseData.ComboUnit combo = bdm._otherBaseData.GetComboUnitByIndex(20);
		Assert.Equal(1, combo.itemid);
		Assert.Equal(50, combo.num);
		Assert.Equal(new[] { 70, 95, 100 }, bdm._otherBaseData.eggProbs);
	}

	[Fact]
	public void Every_id_another_table_names_is_an_item_and_every_roll_reaches_100()
	{
		BaseDataManager bdm = new BaseDataManager();
		bdm.Init();
		// Ids required outright: a fixed set, then Enumerable.Range(10, 20) adds 10 to 29 and
		// Enumerable.Range(32, 13) adds 32 to 44.
		List<int> ids = new List<int> { 1, 6, 8, 9, 30, 31, 50, 53 };
		ids.AddRange(Enumerable.Range(10, 20));
		ids.AddRange(Enumerable.Range(32, 13));
		// Levels 1 to 99, each for hero index 0 and 1; r[0] of a reward row is taken as its item
		// id.
		for (int level = 1; level < 100; level++)
			foreach (int hero in new[] { 0, 1 })
				ids.AddRange(bdm._levelBaseData.GetReward(level, hero).Select(r => r[0]));
		ids.AddRange(bdm._turnBaseData.GetList().Values.Select(u => u.itemid));
		ids.AddRange(bdm._jewelSpinBaseData.GetList().Values.Select(u => u.itemid));
		foreach (MonsterBaseData.MonsterBaseUnit m in bdm._monsterBaseData.getList().Values)
			for (int hero = 0; hero < 2; hero++)
			{
				ids.AddRange(m.dropData[hero].Keys);
				ids.AddRange(m.dropDataBoss[hero].Select(d => d[0]));
			}
		// Chests 45 to 47 are checked; each itemData list holds rows whose first element is an
		// item id.
		for (int box = 45; box <= 47; box++)
			foreach (List<int[]> list in bdm._chestBaseData.getChestBaseUnit(box).itemData)
				ids.AddRange(list.Select(d => d[0]));
		// Every roll from 1 to 100 is tried, and element 0 of each answer is taken as an item id.
		for (int r = 1; r <= 100; r++) ids.Add(bdm._otherBaseData.DropLimitItemData(r)[0]);
		foreach (int id in ids)
			Assert.True(bdm._itemBaseData.GetItemBaseUnit(id) != null, "no item row " + id);

		// These cumulative tables must end at exactly 100: the running total of turn slice key 7,
		// jewel slot 7 and the third egg chance.
		Assert.Equal(100, bdm._turnBaseData.GetList()[7].prob[1]);
		Assert.Equal(100, bdm._jewelSpinBaseData.GetProb(7));
		Assert.Equal(100, bdm._openEggBaseData.getStarOpenEggProb(0, 1, 0)[2].prob);
	}

	[Fact]
	public void Chest_suit_chances_are_steps_so_every_suit_can_drop()
	{
		BaseDataManager bdm = new BaseDataManager();
		bdm.Init();
		// Expected running thresholds for chests 45, 46 and 47, indexed by box - 45; for example,
		// chest 46 must read 2000, 4000, 6000, so each step is nonzero and every suit gets a
		// share.
		int[][] thresholds = { new[] { 1000, 2000, 3000 }, new[] { 2000, 4000, 6000 }, new[] { 2500, 5000, 7500, 10000 } };
		for (int box = 45; box <= 47; box++)
		{
			ChestBaseData.ChestBaseUnit chest = bdm._chestBaseData.getChestBaseUnit(box);
			// d[1] is the threshold column, and suitData1 and suitData2 must both match.
			Assert.Equal(thresholds[box - 45], chest.suitData1.Select(d => d[1]));
			Assert.Equal(thresholds[box - 45], chest.suitData2.Select(d => d[1]));
		}
	}

	[Fact]
	public void Shipped_start_and_slot_tables_load_and_point_at_each_other()
	{
		Tabletbl_sign sign = new Tabletbl_sign();
		Tabletbl_lvup lvup = new Tabletbl_lvup();
		Tabletbl_3rdsolt result = new Tabletbl_3rdsolt();
		Tabletbl_3rdsolt_item symbol = new Tabletbl_3rdsolt_item();
		Tabletbl_CheatBook cheat = new Tabletbl_CheatBook();
		Tabletbl_fundation fundation = new Tabletbl_fundation();
		// Each table must report a successful load before any row lookups are trusted.
		Assert.True(sign.Load(TableDir + "tbl_sign.dat", true));
		Assert.True(lvup.Load(TableDir + "tbl_lvup.dat", true));
		Assert.True(result.Load(TableDir + "tbl_3rdsolt.dat", true));
		Assert.True(symbol.Load(TableDir + "tbl_3rdsolt_item.dat", true));
		Assert.True(cheat.Load(TableDir + "tbl_CheatBook.dat", true));
		Assert.True(fundation.Load(TableDir + "tbl_fundation.dat", true));
		Assert.True(new Tabletbl_CheatBook_bonus().Load(TableDir + "tbl_CheatBook_bonus.dat", true));

		// Sample rows: sign row 7, level-up rows 1 and 100, and fundation row 10.
		Assert.Equal(1000, sign.FindItem(7).m_totalcount);
		Assert.Equal(0, lvup.FindItem(1).m_levelupterm);
		Assert.NotNull(lvup.FindItem(100));
		Assert.Equal(50, fundation.FindItem(10).m_gem);
		// Every cheat book entry's m_resultId must be a tbl_3rdsolt row, and every result with a
		// nonzero m_itemID must be a tbl_3rdsolt_item row; results with m_itemID 0 are exempt.
		foreach (TableItemtbl_CheatBook c in cheat.ListData())
			Assert.NotNull(result.FindItem(c.m_resultId));
		foreach (TableItemtbl_3rdsolt r in result.ListData().Where(r => r.m_itemID != 0))
			Assert.NotNull(symbol.FindItem(r.m_itemID));
	}
}
