using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Monster refresh rules. Nothing reads them yet, so the rows are only read, not parsed.
/// </summary>
public class MonsterRefreshBaseData
{
	public MonsterRefreshBaseData ()
	{
	}
	public void InitDataByTable (bool key)
	{
		ReadDatFile.Instance.GetFileStringArray (BaseDataType.FileHead + BaseDataType.FilePath [(int)BaseDataType.FileType.MonsterRefresh]
                        + ".dat", key);
	}
}
