using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Suit pieces keyed by id. The id is hero*18 + suitid*9 + star*3 + index: two suits (suitid 0/1)
/// of nine pieces per hero.
/// </summary>
public class SuitBaseData
{
	private enum LevelBaseDataType
	{
		id=0,
		suitid,
		name,
		des,
		icon,
		sellvalue,
		suitdes,
	}
	
	private Dictionary<int,SuitUnit> _data;
	
	public SuitBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		_data = new Dictionary<int, SuitUnit> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.Suit]
                        + ".dat", key);
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			int id = int.Parse (t [(int)LevelBaseDataType.id]);
			_data.Add (id,
			           new SuitUnit (id, int.Parse (t [(int)LevelBaseDataType.suitid]), t [(int)LevelBaseDataType.name],
			                         t [(int)LevelBaseDataType.des], t [(int)LevelBaseDataType.icon],
			                         int.Parse (t [(int)LevelBaseDataType.sellvalue]), t [(int)LevelBaseDataType.suitdes]));
		}
	}
	
	/// <summary>
	/// level is the suit (0/1), star and index 0-2. Returns null outside those ranges (index -1 when
	/// no piece was drawn) or for an id not in the table.
	/// </summary>
	public SuitUnit getSuitUnit (int hero, int level, int star, int index)
	{
		if (hero < 0 || hero > 1 || level < 0 || level > 1 || star < 0 || star > 2 || index < 0 || index > 2) {
			return null;
		}
		return getById (hero * 18 + level * 9 + star * 3 + index);
	}
	
	/// <summary>
	/// The nine pieces of one suit in slot order star*3+index.
	/// </summary>
	public List<SuitUnit> getSuitUnitList (int hero, int level)
	{
		List<SuitUnit> list = new List<SuitUnit> ();
		for (int i = 0; i < 9; i++) {
			list.Add (_data [hero * 18 + level * 9 + i]);
		}
		return list;
	}
	
	public SuitUnit getById (int id)
	{
		if (_data.ContainsKey (id)) {
			return _data [id];
		}
		return null;
	}
	
	public class SuitUnit
	{
		public int id;
		public int suitid;
		public string name;
		public string des;
		public string icon;
		public int sellvalue;
		public string suitdes;
		
		public SuitUnit (int id, int suitid, string name, string des, string icon, int sellvalue, string suitdes)
		{
			this.id = id;
			this.suitid = suitid;
			this.name = name;
			this.des = des;
			this.icon = icon;
			this.sellvalue = sellvalue;
			this.suitdes = suitdes;
		}
		
		public SuitUnit (SuitUnit u)
		{
			this.id = u.id;
			this.suitid = u.suitid;
			this.name = u.name;
			this.des = u.des;
			this.icon = u.icon;
			this.sellvalue = u.sellvalue;
			this.suitdes = u.suitdes;
		}
	}
}
