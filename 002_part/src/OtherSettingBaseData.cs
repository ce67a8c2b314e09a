/*
 * Parses the OtherSetting table into public setting fields plus two lookups. InitDataByTable first
 * reads every row into a name-to-value map and then pulls each setting by its name, so every named
 * row must be present and each name may appear only once. The eggProbs and DropLimitItem weights
 * become running totals, which DropLimitItemData walks to pick a timed item from a roll. Combo
 * rows become ComboUnit rewards keyed by combo count. InitDataByTable must run before either
 * lookup is used.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Single gameplay settings. Each row is "name, value"; per-hero values are "h0|h1".
/// combo is "count,itemid,num|..." and DropLimitItem is "itemid,seconds,weight|...".
/// </summary>
public class OtherSettingBaseData
{
	/// <summary>
	/// Parses one piece with int.Parse, so a blank or non-numeric piece throws a FormatException;
	/// IntList, the combo rows and the drop rows all share it.
	/// </summary>
	private static Converter<string,int> idropdataNum =
			delegate (string s){ return int.Parse(s);};
	
	/// <summary>
	/// CoinRate and defaultCoinsForRewardPool keep one value per '|' piece in file order, so "3|5"
	/// gives {3,5}.
	/// </summary>
	public int[] CoinRate;
	public int[] defaultCoinsForRewardPool;
	public int coinRecoverNum;
	public int coinRecoverLimit;
	public int coinRecoverTime;
	public int[] eggProbs;
	public int firstComboNum;
	public int Hero0SkillValueMax;
	public int Hero1SkillValueMax;
	public float Hero0SkillTimer;
	public float Hero1SkillTimer;
	public float OnionSkillTunableTimer;
	public int Hero0SuitRewardMin;
	public int Hero0SuitRewardMax;
	public int Hero1SuitRewardMin;
	public int Hero1SuitRewardMax;
	public int Hero0SuitBaseTimer;
	public int Hero1SuitBaseTimer;
	public int Hero0SuitTimerUnit;
	public int Hero1SuitTimerUnit;
	public int Hero0SuitMaxTimerOffset;
	public int Hero1SuitMaxTimerOffset;
	public int MaxLimitUnit;
	public int NeedCoinsForLimitItem;
	public int NeedCoinsForFreeLaba;
	public int NeedCoinsForFreeLabaProp;
	public int SpinAgain;
	
	/// <summary>
	/// Maps a combo count to its reward; Add throws on a repeated count, so each count may appear
	/// only once in the combo row.
	/// </summary>
	private Dictionary<int,ComboUnit> _combo;
	//限时道具 {itemid,seconds,累计权重}
	private List<int[]> _dropLimitItem;
	
	public OtherSettingBaseData ()
	{
	}
	/// <summary>
	/// Returns this, so one value can be read straight from a new instance.
	/// </summary>
	public OtherSettingBaseData InitDataByTable (bool key = true)
	{
		// Maps each name to its raw value. A repeated name makes Add throw, a row without a tab
		// makes t[1] throw, and any cells after the second are ignored.
		Dictionary<string,string> v = new Dictionary<string, string> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.OtherSetting]
                        + ".dat", key);
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			v.Add (t [0], t [1]);
		}
		CoinRate = IntList (v ["CoinRate"]);
		defaultCoinsForRewardPool = IntList (v ["defaultCoinsForRewardPool"]);
		coinRecoverNum = int.Parse (v ["coinRecoverNum"]);
		coinRecoverLimit = int.Parse (v ["coinRecoverLimit"]);
		coinRecoverTime = int.Parse (v ["coinRecoverTime"]);
		// Weights become running totals: 70|25|5 gives 70,95,100.
		eggProbs = IntList (v ["eggProbs"]);
		// Starts at 1 so the first weight stays as it is and each later entry adds the total
		// before it.
		for (int i = 1; i < eggProbs.Length; i++) {
			eggProbs [i] += eggProbs [i - 1];
		}
		firstComboNum = int.Parse (v ["firstComboNum"]);
		Hero0SkillValueMax = int.Parse (v ["Hero0SkillValueMax"]);
		Hero1SkillValueMax = int.Parse (v ["Hero1SkillValueMax"]);
		Hero0SkillTimer = float.Parse (v ["Hero0SkillTimer"]);
		Hero1SkillTimer = float.Parse (v ["Hero1SkillTimer"]);
		OnionSkillTunableTimer = float.Parse (v ["OnionSkillTunableTimer"]);
		Hero0SuitRewardMin = int.Parse (v ["Hero0SuitRewardMin"]);
		Hero0SuitRewardMax = int.Parse (v ["Hero0SuitRewardMax"]);
		Hero1SuitRewardMin = int.Parse (v ["Hero1SuitRewardMin"]);
		Hero1SuitRewardMax = int.Parse (v ["Hero1SuitRewardMax"]);
		Hero0SuitBaseTimer = int.Parse (v ["Hero0SuitBaseTimer"]);
		Hero1SuitBaseTimer = int.Parse (v ["Hero1SuitBaseTimer"]);
		Hero0SuitTimerUnit = int.Parse (v ["Hero0SuitTimerUnit"]);
		Hero1SuitTimerUnit = int.Parse (v ["Hero1SuitTimerUnit"]);
		Hero0SuitMaxTimerOffset = int.Parse (v ["Hero0SuitMaxTimerOffset"]);
		Hero1SuitMaxTimerOffset = int.Parse (v ["Hero1SuitMaxTimerOffset"]);
		MaxLimitUnit = int.Parse (v ["MaxLimitUnit"]);
		NeedCoinsForLimitItem = int.Parse (v ["NeedCoinsForLimitItem"]);
		NeedCoinsForFreeLaba = int.Parse (v ["NeedCoinsForFreeLaba"]);
		NeedCoinsForFreeLabaProp = int.Parse (v ["NeedCoinsForFreeLabaProp"]);
		SpinAgain = int.Parse (v ["SpinAgain"]);
		
		_combo = new Dictionary<int, ComboUnit> ();
		// For example "5,6,10|10,6,20" maps count 5 to ComboUnit(6,10) and count 10 to
		// ComboUnit(6,20); fields after the third are ignored.
		foreach (string c in v ["combo"].Split('|')) {
			int[] a = Array.ConvertAll (c.Split (','), idropdataNum);
			_combo.Add (a [0], new ComboUnit (a [1], a [2]));
		}
		_dropLimitItem = new List<int[]> ();
		int total = 0;
		// Each row's third field is replaced by the running total, so "1,60,30|2,120,70" stores
		// {1,60,30} and {2,120,100}.
		foreach (string c in v ["DropLimitItem"].Split('|')) {
			int[] a = Array.ConvertAll (c.Split (','), idropdataNum);
			total += a [2];
			a [2] = total;
			_dropLimitItem.Add (a);
		}
		return this;
	}
	
	/// <summary>
	/// The reward at that combo count, or null when the count has none.
	/// </summary>
	public ComboUnit GetComboUnitByIndex (int comboCount)
	{
		// The ContainsKey check lets a count with no reward return null instead of throwing.
		if (_combo.ContainsKey (comboCount)) {
			return _combo [comboCount];
		}
		return null;
	}
	
	/// <summary>
	/// r is a roll of 1-100 against the running weights. Returns {itemid, seconds}, or null above the total.
	/// </summary>
	public int[] DropLimitItemData (int r)
	{
		// Rows are checked in file order and the first whose total reaches r wins. With totals 30
		// and 100, r=30 gives item 1, r=31 gives item 2 and r=101 gives null.
		foreach (int[] a in _dropLimitItem) {
			if (r <= a [2]) {
				return new int[]{a [0], a [1]};
			}
		}
		return null;
	}
	
	private int[] IntList (string s)
	{
		// Splits on '|' only, so a value with no '|' yields a one-element array.
		return Array.ConvertAll (s.Split('|'), idropdataNum);
	}
	
	/// <summary>
	/// Item id and amount paired with one combo count.
	/// </summary>
	public class ComboUnit
	{
		public int itemid;
		public int num;
		
		public ComboUnit (int itemid, int num)
		{
			this.itemid = itemid;
			this.num = num;
		}
	}
}
