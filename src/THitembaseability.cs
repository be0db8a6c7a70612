/*
 * Holds one record of int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THitembaseability : ITableHeader {
	public int _Class = 0;
	public int _ItemType = 0;
	public int _ItemSubType = 0;
	public int _ItemBalanceGrade = 0;
	public int _BenefitRate = 0;
	public int _BaseAbility_MaxValue = 0;
	/// <summary>
	/// Each attack and defense value comes as a _MinValue and _MaxValue pair that the class never
	/// compares.
	/// </summary>
	public int _BaseMinAttack_MinValue = 0;
	public int _BaseMinAttack_MaxValue = 0;
	public int _BaseMaxAttack_MinValue = 0;
	public int _BaseMaxAttack_MaxValue = 0;
	public int _BaseDefese_MinValue = 0;
	public int _BaseDefese_MaxValue = 0;
}
