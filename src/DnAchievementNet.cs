/// <summary>
/// An achievement as the server sends it, named by its row of the achievement table.
/// </summary>
public class DnAchievementNet
{
	public int m_nTableID;
}
