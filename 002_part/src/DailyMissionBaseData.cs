/*
 * Loads daily mission definitions from their .dat table, keyed by mission id, and picks one or
 * several of them at random. InitDataByTable parses each row's pipe-separated number lists into
 * int arrays. The getter and the random pickers index the dictionary directly by integers from 0
 * to Count-1, so they rely on ids being numbered that way.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class DailyMissionBaseData
{
	public enum DailyMissionType
	{
		COIN = 0, //金币
		FRUITMACHINE,//关联水果机
		GEM,//关联宝石
		LEVEL,//通关关卡
		EGG,//打碎蛋
		MONSTER,//击杀怪物
		BAOXIANG,//购买宝箱
		COMBO,//某种宝石连续消除
		OPEN_BAOXIANG,//开宝箱
	}
	
	private enum LevelBaseDataType
	{
		id = 0,
		type,
		num1,
		num2,
		rewardid,
		rewardnum1,
		rewardnum2,
		questdes
	}
	
	private static Converter<string,int> idropdataNum =
			delegate (string s){ return int.Parse(s);};
	
	private  Dictionary<int,DailyMissionUnit> _data;
	
	public DailyMissionBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, DailyMissionUnit> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.DailyMission]
                        + ".dat", key);
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			int id = int.Parse (t [(int)LevelBaseDataType.id]);
			// The type column is cast to DailyMissionType with no range check, so any integer is
			// stored as it is.
			DailyMissionType type = (DailyMissionType)int.Parse (t [(int)LevelBaseDataType.type]);
			int[] num1= Array.ConvertAll (t [(int)LevelBaseDataType.num1].Split('|'), idropdataNum);
			int[] num2= Array.ConvertAll (t [(int)LevelBaseDataType.num2].Split('|'), idropdataNum);
			
			int rewardid=int.Parse(t [(int)LevelBaseDataType.rewardid]);
			int[] rewardnum1= Array.ConvertAll (t [(int)LevelBaseDataType.rewardnum1].Split('|'), idropdataNum);
			int[] rewardnum2= Array.ConvertAll (t [(int)LevelBaseDataType.rewardnum2].Split('|'), idropdataNum);
			
			string[] quest=t[(int)LevelBaseDataType.questdes].Split('|');
			
			
			_data.Add (id,
			           new DailyMissionUnit (id, type, num1,num2, rewardid, rewardnum1, rewardnum2,quest));
		}
		
	}
	
	public DailyMissionUnit GetDailyMissionUnit (int id)
	{
		// Ids at or above the count give null; any other id is read directly, so a missing or
		// negative id throws KeyNotFoundException.
		if(id>=GetDailyMissionCount())
		{
			return null;
		}
		return _data [id];
	}
	
	public int GetDailyMissionCount ()
	{
		return _data.Count;
	}
	
	//获取所有任务
	public Dictionary<int,DailyMissionUnit> getAllMission()
	{
		return _data;
	}
	
	//随机选择一个任务
	public DailyMissionUnit getRandomMission()
	{
		// Random.Range with int arguments excludes the upper bound, so the drawn index runs from 0
		// to Count-1.
		int index=UnityEngine.Random.Range(0,_data.Count);
		return _data[index];
	}
	
	//随机选择count个任务
	public List<DailyMissionUnit> getRandomMissions(int count)
	{
		List<DailyMissionUnit> d=new List<DailyMissionUnit>();
		List<int> index=new List<int>();
		// Keeps drawing until count distinct indices are collected, so count must be between 1 and
		// the number of missions.
		while(true)
		{
		int r=UnityEngine.Random.Range(0,_data.Count);
		if(!(index.Contains(r)))
		{
			index.Add(r);
			if(index.Count==count)
			{
				break;
			}
		}
		}
		for(int i=0;i<index.Count;i++)
		{
			d.Add(_data[index[i]]);
			// level is set on the stored unit itself to its position in the returned list, so the
			// value stays in _data after the call.
			d[i].level=i;
		}
		return d;
		
	}
	
	
	public class DailyMissionUnit
	{
		public int id;
		public DailyMissionType type;
		public List<int[]> num;
		public int rewardid;
		public List<int[]> rewardnum;
		public string[] questdes;
		public int level;
		
		public DailyMissionUnit (int id, DailyMissionType type,int[] num1,int[] num2, int rewardid,int[] rewardnum1,int[] rewardnum2,string[] quest)
		{
			this.id = id;
			this.type = type;
			this.num=new List<int[]>();
			this.num.Add(num1);
			this.num.Add(num2);
			this.rewardid = rewardid;
			this.rewardnum=new List<int[]>();
			this.rewardnum.Add(rewardnum1);
			this.rewardnum.Add(rewardnum2);
			this.questdes=quest;
		}
		
		/// <summary>
		/// Builds new num and rewardnum lists and a new questdes array, but the int arrays inside
		/// num and rewardnum are the same arrays as in u.
		/// </summary>
		public DailyMissionUnit(DailyMissionUnit u)
		{
			this.id=u.id;
			this.type=u.type;
			this.num=new List<int[]>();
			for(int i=0;i<u.num.Count;i++)
			{
				this.num.Add(u.num[i]);
			}
			this.rewardid=u.rewardid;
			this.type=u.type;
			this.questdes=new string[u.questdes.Length];
			for(int i=0;i<u.questdes.Length;i++)
			{
				this.questdes[i]=u.questdes[i];
			}
			
			this.rewardnum=new List<int[]>();
			for(int i=0;i<u.rewardnum.Count;i++)
			{
				this.rewardnum.Add(u.rewardnum[i]);
			}
			this.level=u.level;
			
		}
	}
}
