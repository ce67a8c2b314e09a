using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Item wheel slices keyed by id (the slice number). prob is kept per hero as a running total.
/// </summary>
public class SpinBaseData
{
	private enum LevelBaseDataType
	{
		id=0,
		itemid,
		num,
		odds,
		prob,
	}
	
	private static Converter<string,int> idropdataNum =
			delegate (string s){ return int.Parse(s);};
	
	private Dictionary<int,SpinItemUnit> _data;
	
	public SpinBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, SpinItemUnit> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.Spin]
                        + ".dat", key);
		// prob carries the previous row's totals per hero, so weights 10,20,70 become 10,30,100.
		// A weight of 0 stays 0 and the slice is never picked.
		int[] total = new int[2];
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			int id = int.Parse (t [(int)LevelBaseDataType.id]);
			int[] prob = Array.ConvertAll (t [(int)LevelBaseDataType.prob].Split('|'), idropdataNum);
			for (int i = 0; i < prob.Length; i++) {
				if (prob [i] != 0) {
					total [i] += prob [i];
					prob [i] = total [i];
				}
			}
			_data.Add (id,
			           new SpinItemUnit (int.Parse (t [(int)LevelBaseDataType.itemid]),
			                         Array.ConvertAll (t [(int)LevelBaseDataType.num].Split('|'), idropdataNum),
			                         float.Parse (t [(int)LevelBaseDataType.odds]), prob));
		}
	}
	
	//获取列表
	public Dictionary<int,SpinItemUnit> GetList()
	{
		return _data;
	}
	
	public class SpinItemUnit
	{
		public int itemid;
		public int[] num;
		public float odds;
		public int[] prob;
		
		public SpinItemUnit (int itemid, int[] num, float odds, int[] prob)
		{
			this.itemid = itemid;
			this.num = num;
			this.odds = odds;
			this.prob = prob;
		}
	}
}
