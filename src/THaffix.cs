/// <summary>
/// Serializable ITableHeader row: version, group, frequency and rate ints, grade and property
/// strings, a value type, and a separate minimum and maximum int for each of six grades, Normal
/// through Legend.
/// </summary>
[System.Serializable]
public class THaffix : ITableHeader
{
	public int _Version;
	public int _Group;
	public int _AffixGroup;
	public int _Frequency;
	public int _BenefitRate;
	public int _Affix_MaxRate;
	public string _Grade = string.Empty;
	public string _Property1 = string.Empty;
	public int _ValueType1;
	public int _Normal_AffixMinValue;
	public int _Normal_AffixMaxValue;
	public int _Magic_AffixMinValue;
	public int _Magic_AffixMaxValue;
	public int _Rare_AffixMinValue;
	public int _Rare_AffixMaxValue;
	public int _Unique_AffixMinValue;
	public int _Unique_AffixMaxValue;
	public int _Epic_AffixMinValue;
	public int _Epic_AffixMaxValue;
	public int _Legend_AffixMinValue;
	public int _Legend_AffixMaxValue;
}
