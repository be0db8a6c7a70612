/*
 * Holds one mission record as int fields, every one starting at 0, with no behavior. Even
 * _MissionOpenYN is an int rather than a bool, so it can hold any int value and is not limited to
 * true or false.
 */
using System;

[Serializable]
public class THmission : ITableHeader {
	public int _MissionType = 0;
	public int _MissionSet = 0;
	public int _LimitTerms = 0;
	public int _LimitTermsStartValue = 0;
	public int _LimitTermsEndValue = 0;
	public int _TermsImpoType = 0;
	public int _TermsImpoTypeMinValue = 0;
	public int _TermsImpoTypeMaxValue = 0;
	public int _Group = 0;
	public int _Order = 0;
	public int _TargetTypeRate = 0;
	public int _TargetTypeString = 0;
	public int _TargetType1 = 0;
	public int _TargetType2 = 0;
	public int _TargetTypecheck = 0;
	public int _TargetValueSign = 0;
	/// <summary>
	/// _TargetMinValue and _TargetMaxValue, like the other Min/Max and Start/End pairs here, are
	/// separate ints the class never orders.
	/// </summary>
	public int _TargetMinValue = 0;
	public int _TargetMaxValue = 0;
	public int _MissionOpenYN = 0;
	public int _MissionDifficulty = 0;
	public int _CompleteLimitTimeMax = 0;
	public int _TargetLimitTimeMin = 0;
	public int _TargetLimitTimeMax = 0;
	public int _MissionClearDecision = 0;
	public int _MissionResultID = 0;
	public int _StoryImageIndex = 0;
	public int _MissionCategory = 0;
	public int _CategoryValue = 0;
	public int _Value = 0;
}
