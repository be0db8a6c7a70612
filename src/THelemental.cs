/// <summary>
/// Serializable ITableHeader row of PvE and EvP pairs: solid color strings with float delta times
/// and damage font colors, plus a die effect object name.
/// </summary>
[System.Serializable]
public class THelemental : ITableHeader
{
	public string _SolidColor_PvE = string.Empty;
	public string _SolidColor_EvP = string.Empty;
	public float _SolidColorDeltaTime_PvE;
	public float _SolidColorDeltaTime_EvP;
	public string _DamageFontColor_PvE = string.Empty;
	public string _DamageFontColor_EvP = string.Empty;
	public string _DieEffectObjectName = string.Empty;
}
