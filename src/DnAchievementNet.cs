/// <summary>
/// An achievement as the server sends it, named by its row of the achievement table: how far the
/// player has come (m_nCount, done at the row's _TargetCount) and whether its reward was taken.
/// </summary>
public class DnAchievementNet
{
	public int m_nTableID;
	public short m_nCount;
	public bool m_bReward;

	// The achievement's row of the table.
	public THachievement RESOURCE
	{
		get { return Singleton<DnTableMng>.Instance.GetItem<THachievement>( m_nTableID ); }
	}
}
