/*
 * Loads chest rows from the chest .dat table into a dictionary keyed by chest id and returns them
 * by id. InitDataByTable must run first. It reads each line, splits it through ReadDatFile, and
 * builds one ChestBaseUnit per row, whose constructor parses the pipe- and comma-separated item
 * and suit lists into int arrays.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ChestBaseData
{
	/// <summary>
	/// Column positions within each table row; the casts below index the split line by these
	/// values.
	/// </summary>
	public enum LevelBaseDataType
	{
		id = 0,
		keynum,
		itemData1,
		itemData2,
		suitData1,
		suitData2,
	}
	public enum ChestItemDataType
	{
		itemid,
		itemMinNum,
		itemMaxNum,
		itemProb
	}
	public enum ChestSuitDataType
	{
		suitid,
		suitProb
	}
	
	/// <summary>
	/// Filled by InitDataByTable and null until then, so a lookup before loading throws a
	/// NullReferenceException.
	/// </summary>
	private Dictionary<int,ChestBaseUnit> _data;
	
	public ChestBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		// A fresh dictionary is made on each call, so calling again reloads instead of appending;
		// a repeated id in the table makes Add throw.
		_data = new Dictionary<int, ChestBaseUnit> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.Chest]
                        + ".dat", key);
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			int id = int.Parse (t [(int)LevelBaseDataType.id]);
			int keynum=int.Parse(t[(int)LevelBaseDataType.keynum]);
			string itemData1=t[(int)LevelBaseDataType.itemData1];
			string itemData2=t[(int)LevelBaseDataType.itemData2];
			string suitData1=t[(int)LevelBaseDataType.suitData1];
			string suitData2=t[(int)LevelBaseDataType.suitData2];
			
			_data.Add (id,
			           new ChestBaseUnit (id,keynum, itemData1,itemData2, suitData1, suitData2));
		}
		
	}
	
	public ChestBaseUnit getChestBaseUnit(int id)
	{
		if(_data.ContainsKey(id))
		{
			return _data[id];
		}
		// An unknown id gives null rather than an exception.
		return null;
	}
	
	public class ChestBaseUnit
	{
		public int id;
		public int keynum;
		public List<List<int[]>> itemData;
		public List<int[]> suitData1;
		public List<int[]> suitData2;
		
		//物品掉落数据库私有变量
		private static Converter<string,int> idropdataItem =
			delegate (string s){ return int.Parse(s);};
		//套装掉落数据库私有变量
		private static Converter<string,int> idropdataSuit =
			delegate (string s){ return int.Parse(s);};
		
		
		
		public ChestBaseUnit (int id,int keynum, string itemData1,string itemData2, string suitData1, string suitData2)
		{
			this.id = id;
			this.keynum=keynum;
			this.itemData = new List<List<int[]>>();
			this.suitData1 = new List<int[]>();
			this.suitData2 = new List<int[]> ();
			
			// Each pipe-separated entry becomes one int array of its comma-separated numbers, so
			// "1,2,3|4,5,6" gives [1,2,3] and [4,5,6]; itemData holds the list from itemData1 at
			// index 0 and the list from itemData2 at index 1.
			string[] d=itemData1.Split('|');
			List<int[]> tempData=new List<int[]>();
			for(int i=0;i<d.Length;i++)
			{
				string[] x = d[i].Split (',');
				int[] t = Array.ConvertAll (x, idropdataItem);
				tempData.Add(t);
			}
			itemData.Add(tempData);
			
			d=itemData2.Split('|');
			List<int[]> tempData2=new List<int[]>();
			for(int i=0;i<d.Length;i++)
			{
				string[] x = d[i].Split (',');
				int[] t = Array.ConvertAll (x, idropdataItem);
				tempData2.Add(t);
			}
			itemData.Add(tempData2);
			
			
			string[] s = suitData1.Split ('|');
			for (int i = 0; i < s.Length; i++) {
				string[] x = s [i].Split (',');
				int[] t = Array.ConvertAll (x, idropdataSuit);
				// The second number becomes a running total of the earlier entries, turning
				// per-entry values into rising cumulative thresholds; "3,40|7,60" becomes [3,40]
				// and [7,100].
				if(i>0)
				{
					t[1]+=this.suitData1[i-1][1];
				}
				this.suitData1.Add (t);
			}
			
			s = suitData2.Split ('|');
			for (int i = 0; i < s.Length; i++) {
				string[] x = s [i].Split (',');
				int[] t = Array.ConvertAll (x, idropdataSuit);
				if(i>0)
				{
					t[1]+=this.suitData2[i-1][1];
				}
				this.suitData2.Add (t);
			}
		}
	}
}
