/// <summary>
/// One row of the sign table: the daily reward and the total (cumulative sign) reward of a day.
/// </summary>
public class TableItemtbl_sign
{
	public int m_id;
	public int m_resulttype;
	public int m_count;
	public int m_totalresulttype;
	public int m_totalcount;
}
