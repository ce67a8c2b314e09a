/// <summary>
/// One shared instance per type, used by the Tabletbl_* tables.
/// </summary>
public static class SingletonHolder<T> where T : new()
{
	private static readonly T _instance = new T ();

	public static T Instance ()
	{
		return _instance;
	}
}
