/// <summary>
/// Serializable ITableHeader row: level, monster level range and density, and minimum and maximum
/// ranges for grades 2 and 3. It also holds a max battle EXP, a gold range, a party difficulty int,
/// five monster party types each with a probability, and five fixed party types each with a
/// location.
/// </summary>
[System.Serializable]
public class THdungeonmonster : ITableHeader
{
	public int _Lv;
	public int _MonLvlMin;
	public int _MonLvlMax;
	public float _MonDensity;
	public int _Grade2Min;
	public int _Grade2Max;
	public int _Grade3Min;
	public int _Grade3Max;
	public int _MaxBattleEXP;
	public int _MinGold;
	public int _MaxGold;
	public int _PartyDifficultyYN;
	public int _MonPartyType1;
	public int _MonPartyProb1;
	public int _MonPartyType2;
	public int _MonPartyProb2;
	public int _MonPartyType3;
	public int _MonPartyProb3;
	public int _MonPartyType4;
	public int _MonPartyProb4;
	public int _MonPartyType5;
	public int _MonPartyProb5;
	public int _FixedMonPartyType1;
	public int _MonPartyLocation1;
	public int _FixedMonPartyType2;
	public int _MonPartyLocation2;
	public int _FixedMonPartyType3;
	public int _MonPartyLocation3;
	public int _FixedMonPartyType4;
	public int _MonPartyLocation4;
	public int _FixedMonPartyType5;
	public int _MonPartyLocation5;
}
