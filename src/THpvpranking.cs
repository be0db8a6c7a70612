/*
 * Holds three int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THpvpranking : ITableHeader {
	public int _LeagueName = 0;
	public int _RankingResultID = 0;
	public int _Ticket = 0;
}
