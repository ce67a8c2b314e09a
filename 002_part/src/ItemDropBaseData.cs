/*
 * Reads the item drop table into ItemDropRule objects of four integers each, keyed by row
 * position, and returns them all or one by position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemDropBaseData
{
	private enum LevelBaseDataType
	{
		coin=0,
		coinnum,
		rewardcoin,
		rewardcoinnum,
	}
	
	private Dictionary<int,ItemDropRule> _data;
	
	public ItemDropBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, ItemDropRule> ();
		
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray(BaseDataType.FileHead 
			+ BaseDataType.FilePath[(int)BaseDataType.FileType.ItemDrop]+ ".dat",key);
		// Keys follow row order from 0, so the first rule in the file is key 0, the second is key
		// 1, and so on.
		int count=0;
		foreach(string temp in t_info)
		{
			string[] t = ReadDatFile.Instance.GetDateByLine(temp);
			_data.Add(count,new ItemDropRule(int.Parse(t[(int)LevelBaseDataType.coin]),
				int.Parse(t[(int)LevelBaseDataType.coinnum]),
				int.Parse(t[(int)LevelBaseDataType.rewardcoin]),
				int.Parse(t[(int)LevelBaseDataType.rewardcoinnum])
				));
				count++;
		}
		
	}
	
	/// <summary>
	/// Returns the live dictionary, not a copy.
	/// </summary>
	public Dictionary<int,ItemDropRule> getAllRule()
	{
		return _data;
	}
	
	public ItemDropRule getRuleByIndex(int index)
	{
		// Positions outside 0 to Count-1 give null.
		if(!(_data.ContainsKey(index)))
		{
			return null;
		}
		return _data[index];
	}
	
	public class ItemDropRule
	{
		public int coin;
		public int coinnum;
		
		public int rewardcoin;
		public int rewardcoinnum;
		
		public ItemDropRule(int coin,int coinnum,int rewardcoin,int rewardcoinnum)
		{
			this.coin=coin;
			this.coinnum=coinnum;
			this.rewardcoin=rewardcoin;
			this.rewardcoinnum=rewardcoinnum;
		}
	}
	
}
