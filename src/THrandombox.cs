/*
 * Holds eight int fields that start at 0; the class does not keep _MinCount and _MaxCount in
 * order.
 */
using System;

[Serializable]
public class THrandombox : ITableHeader {
	public int _RandomBoxID = 0;
	public int _BoxGroupID = 0;
	public int _RewardType = 0;
	public int _ItemID = 0;
	public int _MinCount = 0;
	public int _MaxCount = 0;
	public int _FixGroup = 0;
	public int _GetRate = 0;
}
