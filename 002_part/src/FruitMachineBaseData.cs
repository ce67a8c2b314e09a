/*
 * Loads fruit machine rows and turns their per-type chances into cumulative thresholds for picking
 * a row from a roll of up to 100. GetIndex maps a roll to a row index, and blnSame tests a second
 * roll against that row's probsame value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FruitMachineBaseData
{
	private enum LevelBaseDataType
	{
		index=0,
		prob1,
		probsame1,
		prob2,
		probsame2,
		des1,
		des2
	}
	
	private Dictionary<int,FruitMachineUnit> _data;
	
	public FruitMachineBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, FruitMachineUnit> ();
		
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray(BaseDataType.FileHead 
			+ BaseDataType.FilePath[(int)BaseDataType.FileType.FruitMachine]+ ".dat",key);
		
		int[] prob=new int[2];
		foreach(string temp in t_info)
		{
			string[] t = ReadDatFile.Instance.GetDateByLine(temp);
			int index= int.Parse (t[(int)LevelBaseDataType.index]);
			int[] prob1=new int[2];
			// prob holds the previous row's totals, so each type's value is a running sum; rows of
			// 30, 50 and 20 give thresholds 30, 80 and 100.
			prob1[0]= int.Parse (t[(int)LevelBaseDataType.prob1])+prob[0];
			prob1[1]= int.Parse (t[(int)LevelBaseDataType.prob2])+prob[1];
			
			int[] probsame=new int[2];
			probsame[0]= int.Parse (t[(int)LevelBaseDataType.probsame1]);
			probsame[1]= int.Parse (t[(int)LevelBaseDataType.probsame2]);
			
			prob=prob1;
			string[] des=new string[2]{t[(int)LevelBaseDataType.des1],t[(int)LevelBaseDataType.des2]};
			_data.Add(index,new FruitMachineUnit(index,des,prob1,probsame));
		}
	}
	
	public int GetIndex(int random,int type)
	{
			if(random>100)
			{
				return -1;
			}
			foreach(KeyValuePair<int,FruitMachineUnit> a in _data)
			{
				FruitMachineUnit f=a.Value;
				// Returns the key of the first entry, in the dictionary's enumeration order, whose
				// threshold reaches random; with thresholds 30, 80 and 100, a roll of 45 gives the
				// second row, and a miss or a roll above 100 gives -1.
				if(random<=f.prob[type])
				{
					return a.Key;
				}
			}
			return -1;
			
	}
	
	public bool blnSame(int index,int random,int type)
	{
		if(random>100||!(_data.ContainsKey(index)))
		{
			return false;
		}
		// probsame is not accumulated, so each row's value is compared with random on its own.
		return random<=_data[index].probsame[type];
	}
	
	public int GetSize()
	{
		return _data.Count;
	}
	
	public class FruitMachineUnit
	{
		public int index;
		public string[] des;
		public int[] prob;
		public int[] probsame;
		
		public FruitMachineUnit(int index,string[] des,int[] prob,int[]probsame)
		{
			this.index=index;
			this.des=des;
			this.prob=prob;
			this.probsame=probsame;
		}
	}
}
