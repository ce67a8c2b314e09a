/*
 * Loads item definitions from the item .dat table into a dictionary keyed by item id. While
 * loading it records the gold value of the EItemSpVaule.Key1 item as keyPrice. Each row becomes an
 * ItemBaseUnit holding names, pipe-separated icon and prefab lists, int value and score lists,
 * prices and physics numbers, and the lookups hand out a single unit by id or the whole
 * dictionary.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ItemBaseData
{
	private enum LevelBaseDataType
	{
		id=0,
		name,
		des,
		type,
		icon,
		prefab,
		value,
		score,
		goldvalue,
		iapvalue,
		spvalue,
		gravity,
		dfriction,
		sfriction,
		poolNum,
		poolLimit,
	}
	
	private static Converter<string,int> idropdataValue =
			delegate (string s){ return int.Parse(s);};
	private static Converter<string,int> idropdataScore =
			delegate (string s){ return int.Parse(s);};
	
	private Dictionary<int,ItemBaseUnit> _data;
	
	/// <summary>
	/// Set only when a row with the Key1 id is read; it stays 0 if no such row is loaded.
	/// </summary>
	public int keyPrice=0;
	
	public ItemBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		// Replaced on each call, so loading again discards earlier rows; a parse failure throws
		// out of the loop, and the rows added before it stay in the dictionary.
		_data = new Dictionary<int, ItemBaseUnit> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.Item]
                        + ".dat", key);
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			int id = int.Parse (t [(int)LevelBaseDataType.id]);
			int goldvalue=  int.Parse(t [(int)LevelBaseDataType.goldvalue]);
			if(id==(int)EItemSpVaule.Key1)
			{
				keyPrice=goldvalue;	
			}
			
			// The icon and prefab columns split on '|' into string arrays, and value and score
			// split into int arrays; a repeated id makes Add throw.
			_data.Add (int.Parse(t[(int)LevelBaseDataType.id]),
			           new ItemBaseUnit (id, t[(int)LevelBaseDataType.name],
			                         t[(int)LevelBaseDataType.des], int.Parse(t[(int)LevelBaseDataType.type]), 
			                         t[(int)LevelBaseDataType.icon].Split('|'), t[(int)LevelBaseDataType.prefab].Split('|'), 
			                         Array.ConvertAll (t [(int)LevelBaseDataType.value].Split('|'), idropdataValue),
			                         Array.ConvertAll (t [(int)LevelBaseDataType.score].Split('|'), idropdataScore),
			                         goldvalue,
			                         int.Parse (t [(int)LevelBaseDataType.iapvalue]),
			                         int.Parse (t [(int)LevelBaseDataType.spvalue]), float.Parse (t [(int)LevelBaseDataType.gravity]),
			                         float.Parse (t [(int)LevelBaseDataType.dfriction]), 
			                         float.Parse (t [(int)LevelBaseDataType.sfriction]),
			                         int.Parse (t [(int)LevelBaseDataType.poolNum]),
			                         int.Parse (t [(int)LevelBaseDataType.poolLimit])));
		}
	}
	
	/// <summary>
	/// Returns null for ids not in the table.
	/// </summary>
	public ItemBaseUnit GetItemBaseUnit (int mid)
	{
		if (_data.ContainsKey (mid)) {
			return _data [mid];
		}
		return null;
	}
	
	//获取宝石列表
	public Dictionary<int,ItemBaseUnit> getList()
	{
		// Returns the live dictionary, so changes made by the caller affect later lookups.
		return _data;
	}
	
	/// <summary>
	/// One row of the item table; the main constructor keeps the given arrays by reference.
	/// </summary>
	public class ItemBaseUnit
	{
		public int id;
		public string name;
		public string des;
		public int type;
		public string[] icon;
		public string[] prefab;
		public int[] value;
		public int[] score;
		public int goldvalue;
		public int iapvalue;
		public int spvalue;
		public float gravity;
		public float dfriction;
		public float sfriction;
		public int poolNum;//预创建数量
		public int poolLimit;//预设池上限
		
		public ItemBaseUnit (int id, string name, string des, int type,
		                    string[] icon, string[] prefab, int[] value, int[] score,
		                    int goldvalue, int iapvalue, int spvalue, float gravity,
		                    float dfriction, float sfriction,int poolNum,int poolLimit)
		{
			this.id = id;
			this.name = name;
			this.des = des;
			this.type = type;
			this.icon = icon;
			this.prefab = prefab;
			this.value = value;
			this.score = score;
			this.goldvalue = goldvalue;
			this.iapvalue = iapvalue;
			this.spvalue = spvalue;
			this.gravity = gravity;
			this.dfriction = dfriction;
			this.sfriction = sfriction;
			this.poolNum=poolNum;
			this.poolLimit=poolLimit;
			
		}
		
		/// <summary>
		/// Builds a copy with new icon, prefab, value and score arrays filled element by element,
		/// so changing the copy's arrays leaves u unchanged.
		/// </summary>
		public ItemBaseUnit(ItemBaseUnit u)
		{
			this.id = u.id;
			this.name = u.name;
			this.des = u.des;
			this.type = u.type;
			this.icon = new string[u.icon.Length];
			for(int i=0;i<u.icon.Length;i++)
			{
				this.icon[i]=u.icon[i];
			}
			this.prefab=new string[u.prefab.Length];
			for(int i=0;i<u.prefab.Length;i++)
			{
				this.prefab[i]=u.prefab[i];
			}
			this.value=new int[u.value.Length];
			for(int i=0;i<u.value.Length;i++)
			{
				this.value[i]=u.value[i];
			}
			this.score=new int[u.score.Length];
			for(int i=0;i<u.score.Length;i++)
			{
				this.score[i]=u.score[i];
			}
			this.goldvalue=u.goldvalue;
			this.iapvalue=u.iapvalue;
			this.spvalue=u.spvalue;
			this.gravity=u.gravity;
			this.dfriction=u.dfriction;
			this.sfriction=u.sfriction;
			this.poolNum=u.poolNum;
			this.poolLimit=u.poolLimit;
			
		}
	}
}
