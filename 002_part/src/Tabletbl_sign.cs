/*
 * Reads the sign-in dat file once into a dictionary keyed by day and serves rows through FindItem,
 * which returns null for a day not in the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sign-in rewards keyed by day (m_id). Same loading rules as Tabletbl_lvup.
/// </summary>
public class Tabletbl_sign
{
	/// <summary>
	/// Lines before index 3 are skipped, so reading starts at the fourth line.
	/// </summary>
	private const int offset = 3;
	
	public bool isTableLoaded = false;			//表是否已加载
	
	//字典存储所有行所有数据
	private Dictionary<int, TableItemtbl_sign> _data = new Dictionary<int, TableItemtbl_sign>();
	
	public static Tabletbl_sign Instance()
	{
		return SingletonHolder<Tabletbl_sign>.Instance();
	}
	
	public TableItemtbl_sign FindItem(int key)
	{
		if (_data.ContainsKey(key)) {
			return _data[key];
		}	
		return null;
	}
	
	public bool Load(string strXlsFilePath, bool key)
	{
		// Later calls return false without rereading, even when given another path.
		if(isTableLoaded)
		{
			return false;
		}
		
		ArrayList lines = ReadDatFile.Instance.GetFileStringArray(strXlsFilePath, key);

		for (int i = offset; i < lines.Count; i++)
		{
			string[] contents = ReadDatFile.Instance.GetDateByLine((string)lines[i]);
			// Each row needs five columns; a shorter one ends the load, with a warning only if its
			// first cell is non-empty.
			if (contents.Length < 5) 
			{
				if((contents.Length > 0) && (contents[0].Length != 0))
				{
					Debug.LogWarning("columns not enough in " + strXlsFilePath);
				}
				break;
			}
			
			TableItemtbl_sign info = new TableItemtbl_sign();
			try
			{
				info.m_id = int.Parse( contents[0] );
				info.m_resulttype = int.Parse( contents[1] );
				info.m_count = int.Parse( contents[2] );
				info.m_totalresulttype = int.Parse( contents[3] );
				info.m_totalcount = int.Parse( contents[4] );
			}
			catch(System.Exception ex)
			{
				Debug.LogWarning("contents[0] parse Failed in " + strXlsFilePath);
				Debug.LogWarning(ex);
				// An unparsable row is logged and skipped, and the rows after it still load.
				continue;
			}
			
			_data.Add(info.m_id, info);
		}
		
		isTableLoaded = true;
		return true;
	}
}
