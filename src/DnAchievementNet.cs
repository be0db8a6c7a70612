/// <summary>
/// An achievement as the server sends it, named by its row of the achievement table.
/// </summary>
public class DnAchievementNet
{
	public int m_nTableID;

	// The achievement's row of the table.
	public THachievement RESOURCE
	{
		get { return Singleton<DnTableMng>.Instance.GetItem<THachievement>( m_nTableID ); }
	}
}
