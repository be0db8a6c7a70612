/// <summary>
/// Server statuses, with NONE at zero and GOOD through CLOSE at one to five.
/// </summary>
public enum eServer_Status
{
	NONE,
	GOOD,
	NORMAL,
	BUSY,
	FULLEST,
	CLOSE
}
