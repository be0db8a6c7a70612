/*
 * Holds five int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THpartyreward : ITableHeader {
	public int _PartyType = 0;
	public int _Taget = 0;
	public int _FriendType = 0;
	public int _RewardType = 0;
	public int _RewardValue = 0;
}
