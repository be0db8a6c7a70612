/// <summary>
/// Serializable ITableHeader row: a state result id and an effect string.
/// </summary>
[System.Serializable]
public class THelementaleffect : ITableHeader
{
	public int _StateResultID;
	public string _Effect = string.Empty;
}
