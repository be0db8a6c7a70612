public class THgachaitem : ITableHeader
{
	public int _GroupID; //GroupID;
	public int _AlignNo; //AlignNo;
	/// <summary>
	/// Name and Description are integers, not text; only Icon holds a string.
	/// </summary>
	public int _Name; //Name;
	public int _Description; //Description;
	public string _Icon = string.Empty; //Icon;
}
