/*
 * Serializable table row of four int fields, each zero until data fills it.
 */
using System;

[Serializable]
public class THteamunlock : ITableHeader
{
    public int _TeamLevel;
    public int _Type;
    public int _UnlockTypeName;
    public int _UnlockValue;
}
