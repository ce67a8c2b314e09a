using System.Collections;
using System.IO;
using System.Text;

/// <summary>
/// Reads the .dat tables: UTF-8 text, one row a line, cells separated by tabs.
/// </summary>
public class ReadDatFile
{
	private static ReadDatFile _instance;

	public static ReadDatFile Instance
	{
		get
		{
			if (_instance == null) {
				_instance = new ReadDatFile ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// key true: table text (the only form used). Returns every line in file order; a missing file throws.
	/// </summary>
	public ArrayList GetFileStringArray (string path, bool key)
	{
		return new ArrayList (File.ReadAllLines (path, Encoding.UTF8));
	}

	//一行拆成各列 空格子保留
	public string[] GetDateByLine (string line)
	{
		return line.Split ('\t');
	}
}
