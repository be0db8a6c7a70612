using System;

/// <summary>
/// The base of every table row (the TH* classes). TableID is the row's id: EtTable fills it, like
/// every other field, from the column of the same name, and finds the row by it in GetItem.
/// </summary>
[Serializable]
public abstract class ITableHeader
{
	public int TableID = 0;
}
