/*
 * Loads per-level score thresholds and two reward lists per level, keyed by level number. GetScore
 * and GetReward look up by level, and getLevel walks the thresholds to find which level a score
 * has reached.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LevelBaseData
{
	private enum LevelBaseDataType
	{
		level = 0,
		score,
		reward1,
		reward2
	}
	
	private  Dictionary<int,LevelBaseUnit> _data;
	
	public LevelBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, LevelBaseUnit> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.Level]
                        + ".dat", key);
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			int level = int.Parse (t [(int)LevelBaseDataType.level]);
			int score = int.Parse (t [(int)LevelBaseDataType.score]);
			int[][] reward1=GetRewardData(t[(int)LevelBaseDataType.reward1]);
			int[][] reward2=GetRewardData(t[(int)LevelBaseDataType.reward2]);
			_data.Add (level,
			           new LevelBaseUnit (score, reward1,reward2));
		}
	}
	
	public int GetScore (int level)
	{
		if (_data.ContainsKey (level)) {
			return _data [level].score;
		}
		// An unknown level falls back to the entry keyed Count-1, which is the last one when
		// levels are numbered from 0 upward.
		return _data [_data.Count - 1].score;
	}
	
	public int[][] GetReward (int level,int hero)
	{
		if (_data.ContainsKey (level)) {
			// hero picks reward1 at 0 or reward2 at 1.
			return _data [level].reward[hero];
		}
		return null;
	}
	
	public int getLevel (int score)
	{
		foreach (KeyValuePair<int,LevelBaseUnit> kg in _data) {
			// Returns one below the first level whose threshold exceeds score. With thresholds 0,
			// 100 and 250 for levels 0 to 2, a score of 150 stops at level 2 and gives 1, and a
			// score of 300 passes them all and gives Count-1, that is 2.
			if (score < kg.Value.score) {
				return kg.Key-1;
			}
		}
		return _data.Count - 1;
	}
	
	private int[] stringArrayToIntArray (string[] s)
	{
		return Array.ConvertAll (s, delegate(string i) {return int.Parse(i);});
	}
	
	private int[][] GetRewardData(string data)
	{
		// "1,2|3,4" becomes the jagged array [[1,2],[3,4]].
		string[] entries=data.Split('|');
		int[][] anArray = new int[entries.Length][ ]; 
		int j=0;
		foreach(string entry in entries)
		{
			anArray[j++]=stringArrayToIntArray(entry.Split(','));
		}
		return anArray;
	}
	
	
	public class LevelBaseUnit
	{
		public int score;
		public List<int[][]> reward;
		public LevelBaseUnit (int score,int[][] reward1,int[][] reward2)
		{
			reward=new List<int[][]>();
			this.score = score;
			this.reward.Add(reward1);
			this.reward.Add(reward2);
		}
	}
}
