using System;

/// <summary>
/// One VIP grade (TableID is the grade) with the daily bonuses it grants: extra dungeon auto-clears
/// and extra altar tickets.
/// </summary>
[Serializable]
public class THvip : ITableHeader
{
	public int _AutoClear = 0;
	public int _AltarTicket = 0;
}
