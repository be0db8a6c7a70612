/// <summary>
/// Serializable ITableHeader row: a total stage count and a name id.
/// </summary>
[System.Serializable]
public class THdragonroadpreset : ITableHeader
{
	public int _TotalStage;
	public int _Name;
}
