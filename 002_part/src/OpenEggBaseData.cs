using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Which piece (index 0-2) an egg gives, per hero, suit level and egg star. Rows are
/// "hero, level, star, w0|w1|w2"; the weights become running totals ending at 100.
/// </summary>
public class OpenEggBaseData
{
	private enum LevelBaseDataType
	{
		hero=0,
		level,
		star,
		prob,
	}
	
	private Dictionary<int,OpenEggProbUnit[]> _data;
	
	public OpenEggBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, OpenEggProbUnit[]> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.Egg]
                        + ".dat", key);
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			string[] w = t [(int)LevelBaseDataType.prob].Split('|');
			OpenEggProbUnit[] probs = new OpenEggProbUnit[w.Length];
			int total = 0;
			for (int i = 0; i < w.Length; i++) {
				total += int.Parse (w [i]);
				probs [i] = new OpenEggProbUnit (total);
			}
			_data.Add (Key (int.Parse (t [(int)LevelBaseDataType.hero]), int.Parse (t [(int)LevelBaseDataType.level]),
			                int.Parse (t [(int)LevelBaseDataType.star])), probs);
		}
	}
	
	/// <summary>
	/// Returns null for a combination not in the table.
	/// </summary>
	public OpenEggProbUnit[] getStarOpenEggProb (int hero, int level, int star)
	{
		int k = Key (hero, level, star);
		if (_data.ContainsKey (k)) {
			return _data [k];
		}
		return null;
	}
	
	private int Key (int hero, int level, int star)
	{
		return hero * 100 + level * 10 + star;
	}
	
	public class OpenEggProbUnit
	{
		public int prob;
		
		public OpenEggProbUnit (int prob)
		{
			this.prob = prob;
		}
	}
}
