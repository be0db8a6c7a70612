/// <summary>
/// An item that a request used up: its serial id and the count left of it (0 when it is gone).
/// </summary>
public class DnItemNetDelete
{
	public long		SerialID;
	public short	Count;
}
