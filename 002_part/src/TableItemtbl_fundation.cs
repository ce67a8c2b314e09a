/// <summary>
/// One row of the talent (fundation) table: the player level that unlocks it and its gem reward.
/// </summary>
public class TableItemtbl_fundation
{
	public int m_id;
	public int m_level;
	public int m_gem;
}
