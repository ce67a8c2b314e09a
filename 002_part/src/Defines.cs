/*
 * Three table loaders each turn a text data file into rows of integer columns. Load gets the
 * file's lines from ReadDatFile, skips the first three, splits each remaining line into cells,
 * parses them into a new row object, and stores that row both in an ordered list and in a
 * dictionary keyed by the first column. Each loader is reached through SingletonHolder and loads
 * at most once, guarded by isTableLoaded. ListData, AllData and FindItem only see rows after Load
 * has run; before that they return empty collections or null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tabletbl_CheatBook
{
	/// <summary>
	/// Lines with index 0 to 2 are header lines and data starts at index 3, so a file with three or
	/// fewer lines loads no rows.
	/// </summary>
	private const int offset = 3;
	
	public bool isTableLoaded = false;			//表是否已加载
		
	//顺序存储所有行所有数据 比如技能数据 把所有行的数据存到这里 类似数组
	private List<TableItemtbl_CheatBook> listData = new List<TableItemtbl_CheatBook>();
	
	//字典存储所有行所有数据
	private Dictionary<int, TableItemtbl_CheatBook> _data = new Dictionary<int, TableItemtbl_CheatBook>();
	
	public static Tabletbl_CheatBook Instance()
	{
		return SingletonHolder<Tabletbl_CheatBook>.Instance();
	}
	
	public List<TableItemtbl_CheatBook> ListData()
	{
		return listData;
	}
	
	/// <summary>
	/// Returns null when no row has this first-column value, so callers must check the result.
	/// </summary>
	public TableItemtbl_CheatBook FindItem(int key)
	{
		if (_data.ContainsKey(key)) {
			return _data[key];
		}	
		return null;
	}
	
	public Dictionary<int, TableItemtbl_CheatBook> AllData()
	{
		return _data;
	}
	
	/// <summary>
	/// key is only passed through to ReadDatFile. A second call returns false and leaves the stored
	/// rows untouched; the first call returns true even when no row was added.
	/// </summary>
	public bool Load(string strXlsFilePath, bool key)
	{
		if(isTableLoaded)
		{
			return false;
		}
		
		ArrayList lines = ReadDatFile.Instance.GetFileStringArray(strXlsFilePath, key);
		
		for (int i = offset; i < lines.Count; i++)
		{
			string[] contents = ReadDatFile.Instance.GetDateByLine((string)lines[i]);
			// The first line with too few cells ends the whole load, not just that row. It is
			// logged only when its first cell has text, so a blank line stops loading quietly.
			if (contents.Length < 2) 
			{
				if((contents.Length > 0) && (contents[0].Length != 0))
				{
                    Debug.LogWarning("columns not enough in " + strXlsFilePath);
				}
				break;
			}
			
			TableItemtbl_CheatBook info = new TableItemtbl_CheatBook();
			// A cell that int.Parse rejects skips only this row; rows after it still load.
			try
			{
			    info.m_playCount = int.Parse( contents[0] );
		        info.m_resultId = int.Parse( contents[1] );
			}
			catch(System.Exception ex)
			{
                Debug.LogWarning("contents[0] parse Failed in " + strXlsFilePath);
				Debug.LogWarning(ex);
				continue;
			}
			
			
			// Dictionary.Add throws on a repeated first-column value. Because this is outside the
			// try, Load then stops with that exception before isTableLoaded is set.
			_data.Add(info.m_playCount, info);
			listData.Add(info);
		}
		
		isTableLoaded = true;
		return true;
	}
}

/// <summary>
/// Bonus row with the same two columns as the cheat-book row; the copy constructor copies both
/// fields.
/// </summary>
public class TableItemtbl_CheatBook_bonus
{
    public int m_playCount;
    public int m_resultId;
	
	public TableItemtbl_CheatBook_bonus(){}
	
	public TableItemtbl_CheatBook_bonus(TableItemtbl_CheatBook_bonus inst)
	{
        m_playCount = inst.m_playCount;
		m_resultId = inst.m_resultId;	
	}
}

/// <summary>
/// Same loading rules as Tabletbl_CheatBook, with rows keyed by m_playCount and at least two cells
/// needed per line.
/// </summary>
public class Tabletbl_CheatBook_bonus
{
	private const int offset = 3;
	
	public bool isTableLoaded = false;			//表是否已加载
	
	//顺序存储所有行所有数据 比如技能数据 把所有行的数据存到这里 类似数组
	private List<TableItemtbl_CheatBook_bonus> listData = new List<TableItemtbl_CheatBook_bonus>();
	
	//字典存储所有行所有数据
	private Dictionary<int, TableItemtbl_CheatBook_bonus> _data = new Dictionary<int, TableItemtbl_CheatBook_bonus>();
	
	public static Tabletbl_CheatBook_bonus Instance()
	{
		return SingletonHolder<Tabletbl_CheatBook_bonus>.Instance();
	}
	
	public List<TableItemtbl_CheatBook_bonus> ListData()
	{
		return listData;
	}
	
	public TableItemtbl_CheatBook_bonus FindItem(int key)
	{
		if (_data.ContainsKey(key)) {
			return _data[key];
		}	
		return null;
	}
	
	public Dictionary<int, TableItemtbl_CheatBook_bonus> AllData()
	{
		return _data;
	}
	
	public bool Load(string strXlsFilePath, bool key)
	{
		if(isTableLoaded)
		{
			return false;
		}
		
		ArrayList lines = ReadDatFile.Instance.GetFileStringArray(strXlsFilePath, key);
		
		for (int i = offset; i < lines.Count; i++)
		{
			string[] contents = ReadDatFile.Instance.GetDateByLine((string)lines[i]);
			if (contents.Length < 2) 
			{
				if((contents.Length > 0) && (contents[0].Length != 0))
				{
					Debug.LogWarning("columns not enough in " + strXlsFilePath);
				}
				break;
			}
			
			TableItemtbl_CheatBook_bonus info = new TableItemtbl_CheatBook_bonus();
			try
			{
                info.m_playCount = int.Parse( contents[0] );
		        info.m_resultId = int.Parse( contents[1] );
			}
			catch(System.Exception ex)
			{
				Debug.LogWarning("contents[0] parse Failed in " + strXlsFilePath);
				Debug.LogWarning(ex);
				continue;
			}
			
			
			_data.Add(info.m_playCount, info);
			listData.Add(info);
		}
		
		isTableLoaded = true;
		return true;
	}
}

/// <summary>
/// Row of the level-up table; the fields map in order to cells 0 to 7, and the copy constructor
/// copies all eight.
/// </summary>
public class TableItemtbl_lvup
{
    public int m_id;
    public int m_level;
    public int m_levelupterm;
    public int m_levelupreward;
    public int m_leveluprewardcount;
	public int m_bet1;
	public int m_bet2;
	public int m_bet3;

	public TableItemtbl_lvup(){}

	public TableItemtbl_lvup(TableItemtbl_lvup inst)
	{
        m_id = inst.m_id;
		m_level = inst.m_level;	
        m_levelupterm = inst.m_levelupterm;
        m_levelupreward = inst.m_levelupreward;
        m_leveluprewardcount = inst.m_leveluprewardcount;
		m_bet1 = inst.m_bet1;
		m_bet2 = inst.m_bet2;
		m_bet3 = inst.m_bet3;
	}
}

public class Tabletbl_lvup
{
	private const int offset = 3;
	
	public bool isTableLoaded = false;			//表是否已加载
	
	//顺序存储所有行所有数据 比如技能数据 把所有行的数据存到这里 类似数组
	private List<TableItemtbl_lvup> listData = new List<TableItemtbl_lvup>();
	
	//字典存储所有行所有数据
	private Dictionary<int, TableItemtbl_lvup> _data = new Dictionary<int, TableItemtbl_lvup>();
	
	public static Tabletbl_lvup Instance()
	{
		return SingletonHolder<Tabletbl_lvup>.Instance();
	}
	
	public List<TableItemtbl_lvup> ListData()
	{
		return listData;
	}
	
	public TableItemtbl_lvup FindItem(int key)
	{
		if (_data.ContainsKey(key)) {
			return _data[key];
		}	
		return null;
	}
	
	public Dictionary<int, TableItemtbl_lvup> AllData()
	{
		return _data;
	}
	
	public bool Load(string strXlsFilePath, bool key)
	{
		if(isTableLoaded)
		{
			return false;
		}
		
		ArrayList lines = ReadDatFile.Instance.GetFileStringArray(strXlsFilePath, key);

		for (int i = offset; i < lines.Count; i++)
		{
			string[] contents = ReadDatFile.Instance.GetDateByLine((string)lines[i]);
			// All eight cells are parsed, so a line with fewer than eight ends the load; a ninth
			// or later cell is ignored.
			if (contents.Length < 8) 
			{
				if((contents.Length > 0) && (contents[0].Length != 0))
				{
					Debug.LogWarning("columns not enough in " + strXlsFilePath);
				}
				break;
			}
			
			TableItemtbl_lvup info = new TableItemtbl_lvup();
			try
			{
			    info.m_id = int.Parse( contents[0] );
                info.m_level = int.Parse( contents[1] );
                info.m_levelupterm = int.Parse( contents[2] );
			    info.m_levelupreward = int.Parse( contents[3] );
                info.m_leveluprewardcount = int.Parse( contents[4] );
				info.m_bet1 = int.Parse( contents[5] );
				info.m_bet2 = int.Parse( contents[6] );
				info.m_bet3 = int.Parse( contents[7] );
			}
			catch(System.Exception ex)
			{
				Debug.LogWarning("contents[0] parse Failed in " + strXlsFilePath);
				Debug.LogWarning(ex);
				continue;
			}
			
			
			// Rows are keyed by m_id, the first cell, not by m_level.
			_data.Add(info.m_id, info);
			listData.Add(info);
		}
		
		isTableLoaded = true;
		return true;
	}
}
