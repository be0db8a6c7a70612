/// <summary>
/// Serializable ITableHeader row holding only the int _NpcTableID.
/// </summary>
[System.Serializable]
public class THbasicnpc : ITableHeader
{
	public int _NpcTableID;
}
