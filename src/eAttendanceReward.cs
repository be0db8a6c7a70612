/// <summary>
/// Attendance reward kinds, with NONE at zero and ITEM through TICKET at one to six.
/// </summary>
public enum eAttendanceReward
{
	NONE = 0,
	ITEM,
	GOLD,
	CASH,
	KEY,
	HEART,
	TICKET
}
