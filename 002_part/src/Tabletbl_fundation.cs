/*
 * Reads the talent dat file once into a dictionary keyed by m_id and serves rows through FindItem,
 * which returns null for an id not in the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Talent table keyed by m_id (1-10). Same loading rules as Tabletbl_lvup.
/// </summary>
public class Tabletbl_fundation
{
	/// <summary>
	/// Lines before index 3 are skipped, so reading starts at the fourth line.
	/// </summary>
	private const int offset = 3;
	
	public bool isTableLoaded = false;			//表是否已加载
	
	//字典存储所有行所有数据
	private Dictionary<int, TableItemtbl_fundation> _data = new Dictionary<int, TableItemtbl_fundation>();
	
	public static Tabletbl_fundation Instance()
	{
		return SingletonHolder<Tabletbl_fundation>.Instance();
	}
	
	public TableItemtbl_fundation FindItem(int key)
	{
		if (_data.ContainsKey(key)) {
			return _data[key];
		}	
		return null;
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
			// Fewer than three columns ends the load: a blank line stops quietly, and a short
			// non-empty line logs a warning first.
			if (contents.Length < 3) 
			{
				if((contents.Length > 0) && (contents[0].Length != 0))
				{
					Debug.LogWarning("columns not enough in " + strXlsFilePath);
				}
				break;
			}
			
			TableItemtbl_fundation info = new TableItemtbl_fundation();
			try
			{
				info.m_id = int.Parse( contents[0] );
				info.m_level = int.Parse( contents[1] );
				info.m_gem = int.Parse( contents[2] );
			}
			catch(System.Exception ex)
			{
				Debug.LogWarning("contents[0] parse Failed in " + strXlsFilePath);
				Debug.LogWarning(ex);
				// A line that fails to parse is logged and skipped without stopping the load.
				continue;
			}
			
			// A duplicate m_id makes Add throw, which leaves isTableLoaded false.
			_data.Add(info.m_id, info);
		}
		
		isTableLoaded = true;
		return true;
	}
}
