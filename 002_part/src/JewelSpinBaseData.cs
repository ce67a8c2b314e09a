/*
 * Loads the jewel spin table into units keyed by row id and stores each row's prob as a cumulative
 * total. The lookups then read those totals and units back by id or as the whole table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JewelSpinBaseData
{
	private enum LevelBaseDataType
	{
		id=0,
		itemid,
		name,
		num,
		prob,
	}
	
	private Dictionary<int,JewelSpinUnit> _data;
	
	public JewelSpinBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, JewelSpinUnit> ();
		
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray(BaseDataType.FileHead 
			+ BaseDataType.FilePath[(int)BaseDataType.FileType.JewelSpin]+ ".dat",key);
		int total=0;
		foreach(string temp in t_info)
		{
			string[] t = ReadDatFile.Instance.GetDateByLine(temp);
			int index= int.Parse (t[(int)LevelBaseDataType.id]);
			int itemid= int.Parse (t[(int)LevelBaseDataType.itemid]);
			string name=t[(int)LevelBaseDataType.name];
			int num= int.Parse (t[(int)LevelBaseDataType.num]);
			// Adds the running total of earlier rows, so probabilities 10, 30 and 60 are stored as
			// 10, 40 and 100.
			int prob= int.Parse (t[(int)LevelBaseDataType.prob])+total;
			_data.Add(index,new JewelSpinUnit(index,itemid,name,num,prob));
			total=prob;
		}
	}
	
	//获取累计概率
	public int GetProb(int index)
	{
		// Ids not in the table give -1.
		if(_data.ContainsKey(index))
		{
			return _data[index].prob;
		}
		return -1;
	}
	
	//获取某一件宝物的信息
	public JewelSpinUnit GetItemUnit(int index)
	{
		// Ids not in the table give null.
		if(_data.ContainsKey(index))
		{
			return _data[index];
		}
		return null;
	}
	
	//获取表长度
	public int GetLength()
	{
		return _data.Count;
	}
	
	//获取列表
	public Dictionary<int,JewelSpinUnit> GetList()
	{
		// Returns the live dictionary, not a copy.
		return _data;
	}
	
	public class JewelSpinUnit
	{
		public int index;
		public int itemid;
		public string name;
		public int num;
		public int prob;
		public JewelSpinUnit(int index,int itemid,string name,int num,int prob)
		{
			this.index=index;
			this.itemid=itemid;
			this.name=name;
			this.num=num;
			this.prob=prob;
		}
	}
}
