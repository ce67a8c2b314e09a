/*
 * Keeps only the text column of each tips row, in file order, and returns a random one on request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loading-screen tips, rows "id, text". Loaded on first use of Instance.
/// </summary>
public class TipsBaseData
{
	private enum LevelBaseDataType
	{
		id=0,
		text,
	}
	
	private static TipsBaseData _instance;
	
	public static TipsBaseData Instance
	{
		get
		{
			if (_instance == null) {
				_instance = new TipsBaseData ();
				// The table loads inside the getter, so the first Instance access pays for the
				// file read.
				_instance.InitDataByTable (true);
			}
			return _instance;
		}
	}
	
	private List<string> _data;
	
	private void InitDataByTable (bool key)
	{
		_data = new List<string> ();
		ArrayList t_info = ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.Tips]
                        + ".dat", key);
		foreach (string temp in t_info) {
			string[] t = ReadDatFile.Instance.GetDateByLine (temp);
			_data.Add (t [(int)LevelBaseDataType.text]);
		}
	}
	
	//随机取一条提示
	public string GetOneTip ()
	{
		// The int overload of Random.Range excludes its maximum, so with 5 tips the index runs
		// from 0 to 4.
		return _data [Random.Range (0, _data.Count)];
	}
}
