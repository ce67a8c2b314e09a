/*
 * Loads monster definitions from the monster .dat table, keyed by monster id, and answers
 * per-monster questions such as hit points, boss status and drops. The MonsterBaseUnit constructor
 * does the parsing: it splits two normal-drop strings into dictionaries, two boss-drop strings
 * into lists with cumulative third values, and two box tables into three-column arrays with a
 * cumulative third column. Lookups take a hero index to pick between the paired columns and return
 * -1, false or null for unknown ids.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MonsterBaseData
{
	private enum LevelBaseDataType
	{
		pid=0,
		name,
		type,
		des,
		hp1,
		hp2,
		prefab,
		datamonster1,
		databoss1,
		datamonster2,
		databoss2,
		laba,
		levelLimit,
		stagebornnum,
		spValue,
		bxys,
		bxys2
	}
	public enum MonsterBaseType
	{
		monster,
		boss,
	}
	
	private Dictionary<int,MonsterBaseUnit> _data;
	
	public MonsterBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, MonsterBaseUnit> ();
		
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray(BaseDataType.FileHead 
			+ BaseDataType.FilePath[(int)BaseDataType.FileType.Monster]+ ".dat",key);
		foreach(string temp in t_info)
		{
			string[] t = ReadDatFile.Instance.GetDateByLine(temp);
			int id = int.Parse (t [(int)LevelBaseDataType.pid]);
			string name = t [(int)LevelBaseDataType.name];
			// The type column is cast with no check; 0 is monster and 1 is boss, and any other
			// value makes isBoss return false.
			MonsterBaseType type = (MonsterBaseType)int.Parse (t [(int)LevelBaseDataType.type]);
			string des = t [(int)LevelBaseDataType.des];
			
			// Paired columns are stored at index 0 and 1, so the hero argument of the lookups
			// selects between them.
			int[] hp = new int[2]{
				int.Parse (t [(int)LevelBaseDataType.hp1]),
				int.Parse (t [(int)LevelBaseDataType.hp2])
			};
			string prefab = t [(int)LevelBaseDataType.prefab];
			string[] monsterdata = new string[2]{
				t [(int)LevelBaseDataType.datamonster1],
				t [(int)LevelBaseDataType.datamonster2]};
			string[] bossdata = new string[2]{
					t [(int)LevelBaseDataType.databoss1],
					t [(int)LevelBaseDataType.databoss2]
			};
			
			int laba=int.Parse(t[(int)LevelBaseDataType.laba]);
			int levelLimit=int.Parse(t[(int)LevelBaseDataType.levelLimit]);
			int stagebornnum=int.Parse(t[(int)LevelBaseDataType.stagebornnum]);
			string spValue=t[(int)LevelBaseDataType.spValue];
			string bxys=t[(int)LevelBaseDataType.bxys];
			string bxys2=t[(int)LevelBaseDataType.bxys2];
			
			_data.Add(id,new MonsterBaseUnit(id,name,type,des,hp,prefab,monsterdata,bossdata,laba,levelLimit,stagebornnum,
				spValue,bxys,bxys2));
		}
	}
	
	//获取列表
	public Dictionary<int,MonsterBaseUnit> getList()
	{
		return _data;
	}
	
	//获取怪物信息
	public MonsterBaseUnit getMonsterData(int monsterID)
	{
		if(_data.ContainsKey(monsterID))
		{
			return _data[monsterID];
		}
		return null;
	}
	
	//获取怪物血量数据
	public int getMonsterHP(int monsterID,int hero)
	{
		if(_data.ContainsKey(monsterID))
		{
			// A hero outside 0 and 1 throws, because hp has two entries.
			return _data[monsterID].hp[hero];
		}
		return -1;
	}
	
	//获取怪物阶梯BOSS出现数量
	public int getMonsterStageBornNum(int monsterID)
	{
		if(_data.ContainsKey(monsterID))
		{
			return _data[monsterID].stagebornnum;
		}
		return -1;
	}
	
	//获取怪物掉落物数据
	public Dictionary<int,int[]> getDropData(int monsterId,int hero)
	{
		if(_data.ContainsKey(monsterId))
		{
			// Returns the live dictionary for that hero, not a copy.
			return _data[monsterId].dropData[hero];
		}
		return null;
	}
	
	//判断怪物是否是Boss
	public bool isBoss(int monsterId)
	{
		if(_data.ContainsKey(monsterId))
		{
			return _data[monsterId].type==MonsterBaseType.boss;
		}
		return false;
	}
	
	//获取Boss掉落
	public List<int[]> getBossDropData(int monsterId,int hero)
	{
		if(_data.ContainsKey(monsterId))
		{
			return _data[monsterId].dropDataBoss[hero];
		}
		return null;
	}
	
	public class MonsterBaseUnit
	{
		public int pid;
		public string name;
		public MonsterBaseType type;
		public string des;
		public int[] hp;
		public string prefab;
		public List<Dictionary<int,int[]>> dropData;
		public List<List<int[]>> dropDataBoss;
		public int laba;
		public int levelLimit;
		public int stagebornnum;
		public int[] spValues;
		
		public int[,] bxys;//无尽模式非boss怪物宝箱
		public int[,] bxys2;//无尽模式boss宝箱
		
		//物品掉落数据库私有变量
			private static Converter<string,int> idropdataItem =
			delegate (string s){ return int.Parse(s);};
		
		public MonsterBaseUnit (int pid, string name, MonsterBaseType type, string des, int[] hp, string prefab,
		                       string[] data, string[] databoss,int laba,int levelLimit,int stagebornnum,string spValue,
		                       string bxys,string bxys2)
		{
			dropData=new List<Dictionary<int,int[]>>();
			dropDataBoss=new List<List<int[]>>();
			this.pid = pid;
			this.name = name;
			this.type = type;
			this.des = des;
			this.hp = hp;
			this.prefab = prefab;
			this.laba=laba;
			this.levelLimit=levelLimit;
			this.stagebornnum=stagebornnum;
			// The string "-1" marks no values and leaves spValues null.
			if(!(spValue.Equals("-1")))
			{
			string[] s=spValue.Split(',');
			spValues=Array.ConvertAll(s, idropdataItem);	
			}
			//初始化掉落数据
			for(int i=0;i<data.Length;i++)
			{
				Dictionary<int,int[]> drops=new Dictionary<int, int[]>();
				string[] y=data[i].Split('|');
				foreach(string ystr in y)
				{
					// Each entry "id,a,b" becomes drops[id] = {a, b}; values past the third are
					// ignored, and a repeated id within one string makes Add throw.
					int[] t=Array.ConvertAll(ystr.Split(','), idropdataItem);
					drops.Add(t[0],new int[2]{t[1],t[2]});
				}
				dropData.Add(drops);
			}
			
			//初始化Boss掉落数据
			for(int i=0;i<databoss.Length;i++)
			{
				List<int[]> d=new List<int[]>();	
				string[] y=databoss[i].Split('|');
				int total=0;
				foreach(string ystr in y)
				{
					// An entry of exactly "0" is skipped, so a string of just "0" yields an empty
					// list.
					if(ystr.Equals("0"))
					{
						continue;
					}
					int[] t=Array.ConvertAll(ystr.Split(','), idropdataItem);
					// The third value becomes a running total, so "5,1,20|6,2,30" gives [5,1,20]
					// and [6,2,50].
					t[2]+=total;
					total=t[2];
					
					d.Add(t);
				}
				dropDataBoss.Add(d);
			}
			
			
			//数据表 bxys
			if(!(bxys.Equals("-1")))
			{
				// "-1" leaves the field null. Otherwise each pipe-separated entry fills one row of
				// three columns, and the third column adds the previous row's value, so
				// "1,2,10|3,4,15" gives rows {1,2,10} and {3,4,25}.
				string[] sbox=bxys.Split('|');
				this.bxys=new int[sbox.Length,3];
				for(int i=0;i<sbox.Length;i++)
				{
					string[] s4=sbox[i].Split(',');
					int[] t4=Array.ConvertAll(s4, idropdataItem);
					for(int j=0;j<t4.Length;j++)
					{
						this.bxys[i,j]=t4[j];
						if(i>0&&j==2)
						{
							this.bxys[i,j]+=this.bxys[i-1,j];
						}
					}
				}
			}
			//数据表 bxys2
			if(!(bxys2.Equals("-1")))
			{
				// Same layout and running third column as bxys.
				string[] sbox=bxys2.Split('|');
				this.bxys2=new int[sbox.Length,3];
				for(int i=0;i<sbox.Length;i++)
				{
					string[] s4=sbox[i].Split(',');
					int[] t4=Array.ConvertAll(s4, idropdataItem);
					for(int j=0;j<t4.Length;j++)
					{
						this.bxys2[i,j]=t4[j];
						if(i>0&&j==2)
						{
							this.bxys2[i,j]+=this.bxys2[i-1,j];
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Copies hp into a new array and puts each drop dictionary and boss list into new
		/// containers, but the int arrays inside them, spValues, bxys and bxys2 are shared with u.
		/// </summary>
		public MonsterBaseUnit(MonsterBaseUnit u)
		{
			
			this.dropData=new List<Dictionary<int,int[]>>();
			this.dropDataBoss=new List<List<int[]>>();
			this.pid=u.pid;
			this.name=u.name;
			this.type=u.type;
			this.des=u.des;
			this.hp=new int[u.hp.Length];
			for(int i=0;i<u.hp.Length;i++)
			{
				this.hp[i]=u.hp[i];
			}
			this.prefab=u.prefab;
			this.laba=u.laba;
			this.levelLimit=u.levelLimit;
			this.stagebornnum=u.stagebornnum;
			this.spValues=u.spValues;
			this.bxys=u.bxys;
			this.bxys2=u.bxys2;
			
			for(int i=0;i<u.dropData.Count;i++)
			{
				Dictionary<int,int[]> drops=new Dictionary<int, int[]>();
				foreach(KeyValuePair<int,int[]> y in u.dropData[i])
				{
					drops.Add(y.Key,y.Value);
				}
				dropData.Add(drops);
			}
			
			//初始化Boss掉落数据
			for(int i=0;i<u.dropDataBoss.Count;i++)
			{
				List<int[]> d=new List<int[]>();	
				foreach(int[] da in u.dropDataBoss[i])
				{
					d.Add(da);
				}
				dropDataBoss.Add(d);
			}
		}
	}
}
