/*
 * Loads the gem, coin and prop shop tables into three ShopUnit lists through one shared loader;
 * InitDataByTable must run before any list is read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The three shop tables (gem packs, coins and props), rows in file order.
/// </summary>
public class ShopBaseData
{
	/// <summary>
	/// Column positions. The id column is never read, and each row needs at least four cells or the
	/// indexing throws.
	/// </summary>
	private enum LevelBaseDataType
	{
		id=0,
		itemid,
		num,
		price,
	}
	
	public List<ShopUnit> gemList;
	public List<ShopUnit> coinList;
	public List<ShopUnit> itemList;
	
	public ShopBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		gemList = Load ((int)BaseDataType.FileType.ShopGem, key);
		coinList = Load ((int)BaseDataType.FileType.ShopCoin, key);
		itemList = Load ((int)BaseDataType.FileType.ShopItem, key);
	}
	
	private List<ShopUnit> Load (int fileType, bool key)
	{
		List<ShopUnit> list = new List<ShopUnit> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [fileType]
                        + ".dat", key);
		// Every line becomes one unit in file order, and duplicate item ids are kept as separate
		// entries.
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			list.Add (new ShopUnit (int.Parse (t [(int)LevelBaseDataType.itemid]),
			                        int.Parse (t [(int)LevelBaseDataType.num]), int.Parse (t [(int)LevelBaseDataType.price])));
		}
		return list;
	}
	
	public class ShopUnit
	{
		public int itemid;
		public int num;
		public int price;
		
		public ShopUnit (int itemid, int num, int price)
		{
			this.itemid = itemid;
			this.num = num;
			this.price = price;
		}
	}
}
